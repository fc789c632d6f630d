/*
 * Sets up the UIInput on the same object for a single-line label that uses Return's default
 * handling. It also strips surrogate characters from the label text on every change. RemoveNewLine
 * and RemoveEmojis are static string helpers.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace LpClient.GUI
{
    [RequireComponent(typeof(UIInput))]
    public class InputNewLineSubmit : MonoBehaviour
    {
        private UIInput _uiInput;
        
        public InputNewLineSubmit()
        {
        }
        
        private void Awake()
        {
            _uiInput = GetComponent<UIInput>();
            UILabel uiLabel = GetComponent<UILabel>();

            // Setup also needs a UILabel on this same object. onChange is cleared first, so this
            // handler replaces any already registered.
            if (_uiInput != null && uiLabel != null)
            {
                _uiInput.onReturnKey = UIInput.OnReturnKey.Default;
                _uiInput.onChange.Clear();
                _uiInput.onChange.Add(new EventDelegate(OnTextChange));
                uiLabel.multiLine = false;
            }
        }
        
        private void OnTextChange()
        {
            _uiInput.label.text = RemoveEmojis(_uiInput.label.text);
        }
        
        public static string RemoveNewLine(string input)
        {
            // Both LF and CR are dropped, so "a\r\nb" becomes "ab".
            input = input.Replace("\n", string.Empty);
            input = input.Replace("\r", string.Empty);
            
            return input;
        }
        
        public static string RemoveEmojis(string input)
        {
            // \p{Cs} matches UTF-16 surrogate code units, so any character outside the Basic
            // Multilingual Plane, most emoji included, is removed whole. Symbols inside that plane
            // remain.
            return Regex.Replace(input, @"\p{Cs}", string.Empty);
        }
    }
}
