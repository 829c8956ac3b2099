/*
 * Fills an NGUI popup list with the languages of the chosen source and selects the current
 * language. Whenever the user picks another entry, that entry becomes the current language.
 */
using UnityEngine;

namespace I2.Loc
{
    public class LanguagePopup : MonoBehaviour
    {
        public LanguageSource Source;           // Use the languages from this LanguageSource

        void Start()
        {
            UIPopupList list = GetComponent<UIPopupList>();

            list.items = Source.GetLanguages();
            EventDelegate.Add(list.onChange, OnValueChange);

            int index = list.items.IndexOf(LocalizationManager.CurrentLanguage);
            // Falls back to the first entry when the current language is not in the source's list.
            list.value = list.items[(index >= 0) ? index : 0];
        }

        public void OnValueChange()
        {
            LocalizationManager.CurrentLanguage = UIPopupList.current.value;
        }
    }
}
