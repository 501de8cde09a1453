using UnityEngine;
using static Bullsi;

/// <summary>
/// Shows, locks or hides every item of the menu's stages for the current profile.
/// </summary>
public class CarouselConfigurator : MonoBehaviour
{
    public void ConfigureCarousel(CarouselController controller)
    {
        var profile = ProfileManager.currentProfile;

        foreach (var stage in controller.carouselStages)
        {
            // Every child, hidden ones too, as an item may come back
            foreach (Transform child in stage.transform)
            {
                var item = child.GetComponent<CarouselItem>();
                if (item == null)
                {
                    continue;
                }

                var state = item.menuItem.stateUsingProfile(profile);
                child.gameObject.SetActive(state != MenuItemState.Hidden);
                item.IsOpen = (state == MenuItemState.Available);
            }
        }
    }
}
