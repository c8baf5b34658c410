/*
 * Policy consent popup. It loads the localized policy text and turns the privacy and terms phrases
 * of the current language into clickable links. When the player accepts, it records and saves
 * consent, then removes itself. Preload waits on the saved flag.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PolicyPopup : MonoBehaviour
{
	const string PrivacyPolicyLink = "http://studio.example/policy/ignis.html";
	const string TermsAndConditionsLink = "http://studio.example/policy/terms_and_conditions.html";

	string arabicPrivacy = "سياسة الخصوصية";
	string arabicTerm = "شروط الخدمة";

	public TextMeshProUGUI policyText;
	public Button acceptButton;

	public RectTransform container;

	void Awake()
	{
		policyText.text = InsertPolicyLinks(Localizer.GetText("POLICY"));

		acceptButton.onClick.AddListener(OnAcceptClicked);
	}

	string InsertPolicyLinks(string text)
	{
		// Flat table of triples: language code, privacy phrase, terms phrase. Its length must stay
		// a multiple of three for the loop below, which steps by three.
		string[] languages = {	"tr", "Gizlilik politikamızı", "hizmet kullanım şartlarımızı",
							"en", "Privacy Policy", "Terms of Service",
							"es", "Política de Privacidad", "Términos de Servicio",
							"pt", "Política de Privacidade", "Termos de Serviço",
							"fr", "Politique de confidentialité", "Conditions d'utilisation",
							"de", "Datenschutzrichtlinien", "Servicebedingungen",
							"zh", "隐私政策", "服务条款",
							"ko", "개인정보 취급", "서비스 약관",
							"ja", "ライバシーポリシー", "利用規約",
							"ar", arabicPrivacy, arabicTerm,
							"ru", "Privacy Policy", "Terms of Service"};

		for (int i = 0; i < languages.Length; i += 3)
		{
			string lang = languages[i];
			// If the current code has no entry, the text is returned unchanged.
			if (DataManager.Data.languageCode == lang)
			{
				//InsertPolicyLink
				string privacyPolicy = languages[i + 1];
				string link = "<i><b><link=\"" + PrivacyPolicyLink + "\">" + privacyPolicy + "</link></b></i>";

				// Escaping makes the phrase match literally. Matching ignores case, and at most
				// three occurrences of each phrase are wrapped. Each match is replaced by the
				// table's spelling inside bold italic link tags whose ID is the URL.
				Regex regex = new Regex(Regex.Escape(privacyPolicy), RegexOptions.IgnoreCase);
				text = regex.Replace(text, link, 3);

				//InsertTermLink
				string terms = languages[i + 2];
				link = "<i><b><link=\"" + TermsAndConditionsLink + "\">" + terms + "</link></b></i>";

				regex = new Regex(Regex.Escape(terms), RegexOptions.IgnoreCase);
				text = regex.Replace(text, link, 3);
			}
		}

		return text;
	}

	void OnAcceptClicked()
	{
		DataManager.Data.policyAccepted = true;
		DataManager.Save();
		// The flag is set immediately, so Preload's wait ends without waiting for this 0.2 second
		// destroy delay.
		Destroy(gameObject, .2f);
	}

}
