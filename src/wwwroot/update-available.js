// Called by UpdateAvailableDetector: once the page's service worker is registered, calls the
// component back when a new worker finishes installing while another one controls the page.
window.registerForUpdateAvailableNotification = (caller, methodName) => {
    if (!('serviceWorker' in navigator)) {
        return;
    }
    navigator.serviceWorker.ready.then(registration => {
        registration.addEventListener('updatefound', () => {
            const worker = registration.installing;
            worker.addEventListener('statechange', () => {
                if (worker.state === 'installed' && navigator.serviceWorker.controller) {
                    caller.invokeMethodAsync(methodName);
                }
            });
        });
    });
};
