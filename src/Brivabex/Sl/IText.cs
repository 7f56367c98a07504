/*
 * Contract for localized text: loads a Texts set, looks up strings by key (optionally with
 * parameters), and exposes an OnChanged event.
 */
using System;
using Brivabex.Data;

namespace Brivabex.Sl
{
    public interface IText
    {
        event Action OnChanged;
        void Load(Texts texts);
        string GetText(string key);
        string GetText(string key, string[] parameters);
        string GetNonCapitalizedText(string key);
    }
}
