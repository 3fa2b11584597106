/*
 * Keeps page state objects in memory, keyed by string, for as long as the instance lives.
 */
using System.Collections.Generic;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Services
{
    public class PageStateStore
    {
        private readonly Dictionary<string, object> _states = new();

        public void Save(string key, object state)
        {
            // Saving under an existing key overwrites the earlier state.
            _states[key] = state;
        }

        public T? Get<T>(string key)
        {
            if (_states.TryGetValue(key, out var state))
            {
                // A key stored with a different type throws InvalidCastException here, and a
                // missing key gives default.
                return (T)state;
            }
            return default;
        }
    }
}
