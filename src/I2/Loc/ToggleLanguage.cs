/*
 * Three seconds after start, and every three seconds after that, switches to the next language,
 * wrapping from the last to the first.
 */
using UnityEngine;

namespace I2.Loc
{
    public class ToggleLanguage : MonoBehaviour
    {
        void Start()
        {
            Invoke("test", 3f);
        }

        void test()
        {
            var all = LocalizationManager.GetAllLanguages();
            int index = all.IndexOf(LocalizationManager.CurrentLanguage);
            // An unknown current language restarts at index 0. With three languages, index 2
            // becomes (2+1)%3 = 0.
            if (index < 0) index = 0;
            else index = ( index + 1 )% all.Count ;
            LocalizationManager.CurrentLanguage = all[index];

            Invoke("test", 3f);
        }
    }
}
