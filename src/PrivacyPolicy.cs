public class PrivacyPolicy : UnityEngine.MonoBehaviour {
    public PrivacyPolicy() {
    }
    private void OnClick() {
        // OpenURL returns nothing, so a failure to open goes unreported.
        UnityEngine.Application.OpenURL("https://privacy-policy.example/");
    }
}
