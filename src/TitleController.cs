/*
 * Runs the title scene. It shows the main UI, hides the credits and fades in. Start fades out to
 * the carousel scene, and the credits button and the Android back button swap between the two
 * panels, with back quitting the app from the main panel.
 */
using UnityEngine;

public class TitleController : MonoBehaviour
{
    #region Unity

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        if (mainUIController != null)
            mainUIController.Show();

        if (creditsUIController != null)
            creditsUIController.Hide();

        QUAVITO.SceneFader.FadeIn();
    }

    void Update()
    {
        // Back closes the credits if they are showing; otherwise it quits the app.
        if (Input.GetButtonUp("Android Back"))
        {
            if (creditsUIController.isShowing())
            {
                ToggleCreditsScreen();
            }
            else
                Application.Quit();
        }
    }

    #endregion

    public BullsiUIController mainUIController;
    public BullsiUIController creditsUIController;

    public GameObject startButton;

    /// <summary>
    /// The main panel's visibility decides the direction, and the two panels always swap, so
    /// exactly one ends up showing.
    /// </summary>
    public void ToggleCreditsScreen()
    {
        if (mainUIController.isShowing())
        {
            mainUIController.HideAnimated();
            creditsUIController.ShowAnimated();
        }
        else
        {
            mainUIController.ShowAnimated();
            creditsUIController.HideAnimated();
        }
    }

    public void StartButtonPushed()
    {
        QUAVITO.SceneFader.FadeOutAndLoadScene(Bullsi.Scene.Carousel);
    }

    public void CreditsButtonPushed()
    {
        ToggleCreditsScreen();
    }
}
