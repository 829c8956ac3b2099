/*
 * The English, French and Spanish handlers all go through SetLanguage. It changes the current
 * language only when the manager reports that name as available.
 */
using UnityEngine;

namespace I2.Loc
{
    public class tk2dChangeLanguage : MonoBehaviour 
    {
        public void SetLanguage_English() { SetLanguage ("English");}
        public void SetLanguage_French() { SetLanguage ("French");} 
        public void SetLanguage_Spanish() { SetLanguage ("Spanish");} 
        
        public void SetLanguage (string LangName) 
        {
            if (LocalizationManager.HasLanguage (LangName, true, true))
                LocalizationManager.CurrentLanguage = LangName;
        }
    }
}
