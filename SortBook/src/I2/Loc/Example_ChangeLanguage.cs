/*
 * Button-ready methods that switch the active I2 Localization language by name.
 */
using UnityEngine;

namespace I2.Loc
{
	public class Example_ChangeLanguage : MonoBehaviour
	{
		public void SetLanguage_English()
		{
			SetLanguage("English");
		}

		public void SetLanguage_French()
		{
			SetLanguage("French");
		}

		public void SetLanguage_Spanish()
		{
			SetLanguage("Spanish");
		}

		public void SetLanguage( string LangName )
		{
			// An unknown name leaves the current language unchanged.
			if (LocalizationManager.HasLanguage(LangName))
				LocalizationManager.CurrentLanguage = LangName;
		}
	}
}
