// Stand-in for I2 Localization's LocalizationParamsManager (library not available here): holds the values of `{[name]}` parameters.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>();

        public IReadOnlyDictionary<string, string> Parameters => _parameters;

        /// <summary>
        /// Stores the value of parameter `{[name]}`. `localize` asks for the object's texts to be
        /// refreshed; no text component here holds a term, so ApplyParameters does the filling.
        /// </summary>
        public void SetParameterValue(string name, string value, bool localize = true)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// Replaces each `{[name]}` in the text with the value stored for that name.
        /// </summary>
        public string ApplyParameters(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            foreach (var parameter in _parameters)
            {
                text = text.Replace("{[" + parameter.Key + "]}", parameter.Value);
            }
            return text;
        }
    }
}
