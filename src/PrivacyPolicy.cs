/// <summary>
/// Opens a fixed privacy policy web page through Unity when OnClick runs.
/// </summary>
public class PrivacyPolicy : UnityEngine.MonoBehaviour {
    private void OnClick() {
        UnityEngine.Application.OpenURL("https://privacy-policy.example/");
    }
}
