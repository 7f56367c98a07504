/*
 * Text lookup service: Load merges entries into one map and raises OnChanged, and getters return
 * the text for a key, falling back to the key itself. GetText upper-cases its result; its
 * parameter overload first replaces {name} placeholders.
 */
using System;
using System.Collections.Generic;
using Brivabex.Data;

namespace Brivabex.Sl
{
    public class TextService : Service, IText
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public event Action OnChanged;

        public void Load(Texts texts)
        {
            foreach (var pair in texts)
            {
                // Later loads override matching keys; entries absent from the new set remain.
                this.texts[pair.Key] = pair.Value;
            }

            OnChanged?.Invoke();
        }

        public string GetText(string key)
        {
            return GetNonCapitalizedText(key).ToUpperInvariant();
        }

        public string GetText(string key, string[] parameters)
        {
            var text = GetNonCapitalizedText(key);

            // Parameters are name, value pairs; e.g. ["n", "3"] turns "{n} coins" into "3 COINS",
            // and an odd last item is ignored.
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                text = text.Replace("{" + parameters[i] + "}", parameters[i + 1]);
            }

            return text.ToUpperInvariant();
        }

        public string GetNonCapitalizedText(string key)
        {
            return texts.TryGetValue(key, out var text) ? text : key;
        }
    }
}
