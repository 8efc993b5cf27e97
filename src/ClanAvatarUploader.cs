/// <summary>
/// Lets the player pick an image file as a clan avatar, shrinks it to a 100x100 JPEG and shows it
/// as a preview in the bound view. BindView must run first, because it supplies both the view and
/// the FileBrowser found on the same object. A click message opens the browser, and its callback
/// OnFileSelected does the work. Each selection starts a 0.25-second cooldown, and OnSocialMessage
/// ignores all messages until it ends.
/// </summary>
internal sealed class ClanAvatarUploader {
    private Mothership.GUI.Clan.UploadAvatarView view;

    private FileBrowser fileBrowser;

    private bool isCoolingDown;

    /// <summary>
    /// One message instance, reused for every selection and bubbled up to the clan root.
    /// </summary>
    private Mothership.SocialMessage avatarSelectedMessage = new Mothership.SocialMessage(Mothership.SocialMessageType.NewClanAvatarSelected, string.Empty, null);

    public ClanAvatarUploader() {
    }

    public void BindView(Mothership.GUI.Clan.UploadAvatarView a) {
        this.view = a;
        this.fileBrowser = ((UnityEngine.Component)a).GetComponent<FileBrowser>();
    }

    public void OnSocialMessage(Mothership.SocialMessage a) {
        if (this.isCoolingDown) {
            return;
        }

        if (a.messageDispatched == Mothership.SocialMessageType.CreateClanUploadAvatarClicked) {
            this.fileBrowser.ShowBrowser(Localization.Get(StringLookup.Lookup(1458703977), true), this.OnFileSelected);
        }
    }

    private void OnFileSelected(string a) {
        // The cooldown and the message happen even when the browser returns no path, so a
        // cancelled pick still notifies the clan root.
        this.StartCooldown();
        this.view.BubbleUpToClanRoot(this.avatarSelectedMessage);
        if (string.IsNullOrEmpty(a)) {
            return;
        }

        byte[] b;
        try {
            b = System.IO.File.ReadAllBytes(a);
        }
        catch (System.Exception c) {
            throw new System.Exception(StringLookup.Lookup(1458704082), c);
        }

        UnityEngine.Texture2D g = new UnityEngine.Texture2D(1, 1, UnityEngine.TextureFormat.ARGB32, false);
        if (!g.LoadImage(b)) {
            throw new System.Exception(StringLookup.Lookup(1458703927));
        }

        // Scales the texture in place before encoding; a JPEG larger than 50000 bytes is rejected
        // with an exception.
        TextureScale.Bilinear(g, 100, 100);
        b = g.EncodeToJPG();
        if (b.Length > 50000) {
            throw new System.Exception(StringLookup.Lookup(1458703895));
        }

        // Reloads the texture from the JPEG bytes, so the preview shows the encoded result rather
        // than the scaled original.
        g.LoadImage(b);
        this.view.SetClanAvatarPreview(g);
    }

    private void StartCooldown() {
        this.isCoolingDown = true;
        TaskRunner.Instance.Run(this.Cooldown);
    }

    private System.Collections.IEnumerator Cooldown() {
        yield return new Svelto.Tasks.Enumerators.WaitForSecondsEnumerator(0.25f);
        this.isCoolingDown = false;
    }
}
