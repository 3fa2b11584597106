// The example's service worker: it only takes control of the page, so that a changed copy of this
// file is a new version that UpdateAvailableDetector reports.
const version = 1;
self.addEventListener('activate', event => event.waitUntil(self.clients.claim()));
