/*
 * On OnClick, switches to the configured language, but only if the manager reports that language
 * as available.
 */
using UnityEngine;

namespace I2.Loc
{
    public class dfSetLanguage : MonoBehaviour
    {
        public string Language;

        void OnClick()
        {
            if (LocalizationManager.HasLanguage(Language, true, true))
                LocalizationManager.CurrentLanguage = Language;
        }
    }
}
