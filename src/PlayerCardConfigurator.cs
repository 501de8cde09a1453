/*
 * Fills a player card's name, join date, photo, membership number, rank and star images from a
 * profile. It keeps them current by listening to ProfileManager's update event while enabled.
 * Every UI reference is optional, and a field left empty in the inspector is skipped. Online-only
 * parts are filled only when the profile also implements OnlineProfile.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using static Bullsi;
using QUAVITO.Localisation;

public class PlayerCardConfigurator : MonoBehaviour
{
    [Header("Name fields")]
    public TextSettings firstName;
    public TextSettings nickname;
    public TextSettings surname;

    [Header("Photo")]
    public Image photoUIObject;

    [Header("Profile Info")]
    public TextSettings membershipNo;
    public TextSettings joinDate;

    [Header("Ranking")]
    public TextSettings rankingName;
    public Image[] rankingStars;
    public Color starOnColor;
    public Color starOffcolor;

    #region Text configuration settings

    /// <summary>
    /// Per-text inspector settings: the localised source text is shown when the profile value is
    /// null, and the two colours mark a placeholder versus a real value.
    /// </summary>
    [Serializable]
    public struct TextSettings
    {
        public Text UIObject;
        public string sourceText;
        public Color placeholderColor;
        public Color activeColor;
    }

    #endregion // Text configuration settings

    #region Event handling

    public void Start()
    {
        // Configure card when game starts
        ConfigureCardWithProfile(ProfileManager.currentProfile);
    }

    public void OnEnable()
    {
        ProfileManager.profileUpdatedEvent += ProfileUpdated;
        // Reconfigures on each enable, so a card that was hidden while the profile changed shows
        // current data; on first activation this runs before Start, which configures the card
        // again.
        ConfigureCardWithProfile(ProfileManager.currentProfile);
    }
    public void OnDisable()
    {
        ProfileManager.profileUpdatedEvent -= ProfileUpdated;
    }

    void ProfileUpdated(object sender, EventArgs e)
    {
        // The event sender is ProfileManager's current profile; a null sender is ignored.
        Profile profile = sender as Profile;
        if (profile != null)
            ConfigureCardWithProfile(profile);
    }

    #endregion

    #region Configuration with profile

    public void ConfigureCardWithProfile(Profile profile)
    {
        LocalisationConfigurator l10n = UnityEngine.UI.TextExtension.FetchConfigurator();

        // Name entry
        if (firstName.UIObject != null)
        {
            // A null value shows the localised source text in the placeholder colour; any other
            // value, even an empty one, is shown as is in the active colour.
            firstName.UIObject.SetText(profile.firstName ?? l10n.LocalisedString(firstName.sourceText));
            firstName.UIObject.color = profile.firstName == null ? firstName.placeholderColor : firstName.activeColor;
        }
        if (nickname.UIObject != null)
        {
            nickname.UIObject.SetText(profile.nickname ?? l10n.LocalisedString(nickname.sourceText));
            nickname.UIObject.color = profile.nickname == null ? nickname.placeholderColor : nickname.activeColor;
            // An InputField on the same object gets the label's final text as its starting value.
            InputField field = nickname.UIObject.GetComponent<InputField>();
            if (field != null)
                field.text = nickname.UIObject.text;
        }
        if (surname.UIObject != null)
        {
            surname.UIObject.SetText(profile.surname ?? l10n.LocalisedString(surname.sourceText));
            surname.UIObject.color = profile.surname == null ? surname.placeholderColor : surname.activeColor;
        }

        // Profile info
        if (joinDate.UIObject != null)
        {
            // Shows the month name and four-digit year of the first login.
            joinDate.UIObject.SetText(string.Format("{0:MMMM yyyy}", profile.firstLoginTime));
            joinDate.UIObject.color = joinDate.activeColor;
        }

        // Configure network-only properties
        if (profile is OnlineProfile)
        {
            ConfigureWithOnlineProfile(profile as OnlineProfile);
        }
    }

    #endregion

    #region Online profile configuration

    void ConfigureWithOnlineProfile(OnlineProfile profile)
    {
        // Photo
        if (photoUIObject != null && profile.photo != null)
        {
            var texture = profile.photo;
            Rect rec = new Rect(0f, 0f, texture.width, texture.height);
            // Sprite.Create reads the pivot as a fraction of the rect, so (0.5,0.5) is the
            // photo's centre.
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite photoSprite = Sprite.Create(profile.photo, rec, pivot);
            photoUIObject.sprite = photoSprite;
        }

        // Profile info
        if (membershipNo.UIObject != null)
        {
            string memberId = profile.membershipId;
            // A null id shows as "????". Otherwise the spaced id replaces the §{MemberId} marker
            // in the source text before that text is localised.
            string memberIdString = memberId == null ? "????" : FormatMemberId(memberId);
            membershipNo.UIObject.LocaliseAndSetText(membershipNo.sourceText.Replace("§{MemberId}", memberIdString));
            membershipNo.UIObject.color = membershipNo.activeColor;
        }

        if (rankingName.UIObject != null)
        {
            string rankStr = rankingName.UIObject.GetLocalisedStringForKey(RankExtension.LocalisationKey(profile.progress.rank));
            rankingName.UIObject.SetText(rankStr);
            rankingName.UIObject.color = rankingName.activeColor;
        }
        // Counts only non-null images, so the first starCount of them take the on colour and the
        // rest the off colour; e.g. starCount 1 with images [null, A, B] colours A on and B off.
        int counter = 0;
        int starCount = profile.stars;
        foreach (var star in rankingStars)
        {
            if (star != null)
            {
                star.color = counter >= starCount ? starOffcolor : starOnColor;
                counter++;
            }
        }
    }

    string FormatMemberId(string rawId)
    {
        // Scanning right to left, inserts a space before every group of four characters counted
        // from the end, except at the very start; e.g. "ABCDEF12" becomes "ABCD EF12" and
        // "ABCDEFGHIJ" becomes "AB CDEF GHIJ".
        return Regex.Replace(rawId, "(?!^).{4}", " $0", RegexOptions.RightToLeft);
    }

    #endregion
}
