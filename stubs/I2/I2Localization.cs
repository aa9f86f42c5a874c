// Stand-in for I2 Localization's API (I2.Loc), written from the game's calls: the terms come from
// Resources/I2Languages.json beside the program ({"languages": [names], "terms": {term: [one text per language]}}).
// A missing term translates to null (a LocalizedString then shows its term). The current language is kept in
// PlayerPrefs ("I2 Language") and defaults to the first language; changing it re-localizes every Localize component.
// Global parameters ({[NAME]} in a text) are answered by the enabled RegisterGlobalParameters components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string LanguageKey = "I2 Language";
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        internal static readonly List<RegisterGlobalParameters> ParamManagers = new List<RegisterGlobalParameters>();

        static string SourcePath => Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json");

        static void Load()
        {
            if (languages != null) return;
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            if (!File.Exists(SourcePath)) return;
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(SourcePath));
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("languages", out JsonElement langs) && langs.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement l in langs.EnumerateArray())
                        if (l.ValueKind == JsonValueKind.String) languages.Add(l.GetString());
                if (root.TryGetProperty("terms", out JsonElement ts) && ts.ValueKind == JsonValueKind.Object)
                    foreach (JsonProperty t in ts.EnumerateObject())
                        terms[t.Name] = t.Value.ValueKind == JsonValueKind.Array
                            ? t.Value.EnumerateArray().Select(v => v.ValueKind == JsonValueKind.String ? v.GetString() : null).ToArray()
                            : new[] { t.Value.ValueKind == JsonValueKind.String ? t.Value.GetString() : null };
            }
            catch (Exception e)
            {
                Debug.LogError("I2: cannot read " + SourcePath + ": " + e.Message);
            }
        }

        // Forgets the loaded sources (for a fresh start of the host, or new data).
        internal static void Reset()
        {
            languages = null;
            terms = null;
        }

        static string Find(string language)
        {
            Load();
            return languages.FirstOrDefault(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
        }

        static string WithoutRegion(string language)
        {
            int i = language.IndexOfAny(new[] { '(', '[' });
            return (i >= 0 ? language.Substring(0, i) : language).Trim();
        }

        public static string CurrentLanguage
        {
            get
            {
                Load();
                string saved = Find(PlayerPrefs.GetString(LanguageKey, ""));
                // With no saved language this stub falls back to the first listed language, unlike
                // I2, which first tries the device's system language.
                return saved ?? (languages.Count > 0 ? languages[0] : "");
            }
            set
            {
                string language = Find(value ?? "")
                    ?? languages.FirstOrDefault(l => WithoutRegion(l).Equals(WithoutRegion(value ?? ""), StringComparison.OrdinalIgnoreCase));
                if (language == null || language == CurrentLanguage) return;
                PlayerPrefs.SetString(LanguageKey, language);
                LocalizeAll();
            }
        }

        /// <summary>
        /// SkipDisabled is ignored and every listed language is returned, since this stub has no
        /// disabled languages, unlike I2, which can leave disabled languages out.
        /// </summary>
        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            Load();
            return new List<string>(languages);
        }

        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            if (string.IsNullOrEmpty(Language)) return false;
            if (Find(Language) != null) return true;
            return AllowDiscartingRegion
                && languages.Any(l => WithoutRegion(l).Equals(WithoutRegion(Language), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers and localParametersRoot are ignored, so
        /// right-to-left text comes back as stored, unlike I2, which reorders it for display when
        /// FixForRTL is set.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            Load();
            if (Term == null || !terms.TryGetValue(Term, out string[] texts)) return null;
            string language = (overrideLanguage != null ? Find(overrideLanguage) : null) ?? CurrentLanguage;
            int index = languages.IndexOf(language);
            if (index < 0) index = 0;
            string text = index < texts.Length ? texts[index] : null;
            return applyParameters ? ApplyLocalizationParams(text) : text;
        }

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
            => GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage);

        // Replaces each {[NAME]} whose value an enabled global-parameter component knows.
        internal static string ApplyLocalizationParams(string text)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains("{[")) return text;
            int start = 0;
            while ((start = text.IndexOf("{[", start, StringComparison.Ordinal)) >= 0)
            {
                int end = text.IndexOf("]}", start + 2, StringComparison.Ordinal);
                if (end < 0) break;
                string name = text.Substring(start + 2, end - start - 2);
                string value = ParamManagers.Where(m => m != null).Select(m => m.GetParameterValue(name)).FirstOrDefault(v => v != null);
                if (value == null)
                {
                    start = end + 2;
                    continue;
                }
                text = text.Substring(0, start) + value + text.Substring(end + 2);
                start += value.Length;
            }
            return text;
        }

        static void LocalizeAll()
        {
            foreach (GameObject go in Engine.LiveObjects().ToList())
                foreach (Localize l in go.GetComponents<Localize>())
                    if (l != null && l.isActiveAndEnabled) l.OnLocalize();
        }
    }

    // A term, as the game's data holds it; converts to its translation in the current language.
    [Serializable]
    public struct LocalizedString : IEquatable<LocalizedString>
    {
        public string mTerm;

        public LocalizedString(string term)
        {
            mTerm = term;
        }

        public override string ToString()
            => LocalizationManager.ApplyLocalizationParams(LocalizationManager.GetTranslation(mTerm)) ?? mTerm;

        public static implicit operator string(LocalizedString s) => s.ToString();
        public static implicit operator LocalizedString(string term) => new LocalizedString(term);

        public bool Equals(LocalizedString other) => string.Equals(mTerm, other.mTerm, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is LocalizedString other && Equals(other);
        public override int GetHashCode() => mTerm == null ? 0 : StringComparer.Ordinal.GetHashCode(mTerm);
        public static bool operator ==(LocalizedString a, LocalizedString b) => a.Equals(b);
        public static bool operator !=(LocalizedString a, LocalizedString b) => !a.Equals(b);
    }

    [Serializable]
    public class LocalizeCallBack
    {
        public MonoBehaviour Target;
        public string MethodName;
    }

    // Puts its term's translation on the Text or TextMeshPro of its object when enabled and when the language changes;
    // the callback may edit Localize.MainTranslation before it is applied.
    public class Localize : MonoBehaviour
    {
        public static string MainTranslation;

        public string mTerm = "";
        public LocalizeCallBack LocalizeCallBack = new LocalizeCallBack();

        public string Term
        {
            get { return mTerm; }
            set { mTerm = value; OnLocalize(); }
        }

        void OnEnable() => OnLocalize();

        /// <summary>
        /// Force is ignored, and every call puts the translation on the text, even while the
        /// component is disabled, unlike I2's Localize, which skips that unless Force is set.
        /// </summary>
        public void OnLocalize(bool Force = false)
        {
            MainTranslation = LocalizationManager.GetTranslation(mTerm);
            if (LocalizeCallBack != null && LocalizeCallBack.Target != null && !string.IsNullOrEmpty(LocalizeCallBack.MethodName))
                Messages.Send(LocalizeCallBack.Target, LocalizeCallBack.MethodName);
            string text = LocalizationManager.ApplyLocalizationParams(MainTranslation);
            if (text == null) return;
            // Only a Text or a TextMeshPro on the same object receives the translation, unlike I2,
            // which also drives other targets such as TextMeshProUGUI and images.
            UnityEngine.UI.Text uiText = GetComponent<UnityEngine.UI.Text>();
            if (uiText != null) uiText.text = text;
            TMPro.TextMeshPro tmp = GetComponent<TMPro.TextMeshPro>();
            if (tmp != null) tmp.text = text;
        }
    }

    // A component that answers global parameters ({[NAME]} in translations) while it is enabled.
    public class RegisterGlobalParameters : MonoBehaviour
    {
        public virtual void OnEnable()
        {
            if (!LocalizationManager.ParamManagers.Contains(this)) LocalizationManager.ParamManagers.Add(this);
        }

        public virtual void OnDisable() => LocalizationManager.ParamManagers.Remove(this);

        public virtual string GetParameterValue(string ParamName) => null;
    }
}
