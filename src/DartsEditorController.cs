/*
 * Fills three carousels with the flights, shafts and barrels the current profile owns, preselects
 * the parts of its first dart, and on save writes the selected parts back as the profile's only
 * dart. Start gathers owned parts as unions, LoadCarousel turns each into a template clone holding
 * the model and a typed part component, and both the selection lambdas and SaveChangesToProfile
 * read that component back. Scroll and selection events hide and show the save button, and the
 * handlers added in Start are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using QUAVITO;
using QUAVITO.Localisation;
using QUAVITO.Monetisation;
using QUAVITO.DataIO;
using static Bullsi;
using static DartComponent;
using UnityEngine.UI;

public class DartsEditorController : MonoBehaviour {
	public NewIcon newButton;
	public Button saveButton;

	private CarouselStage[] carouselStages;
	public CarouselStage flightsCarousel;
	public CarouselStage shaftsCarousel;
	public CarouselStage barrelsCarousel;

	public GameObject flightTemplateItem;
	public GameObject shaftTemplateItem;
	public GameObject barrelTemplateItem;
	
	void Awake () {
		Application.targetFrameRate = 60;
		carouselStages = gameObject.GetComponentsInChildren<CarouselStage>();
	}

	void Start () { 
		foreach (CarouselStage cs in carouselStages) {
			cs.childSelectedDelegate += CarouselChildSelected;
			cs.begunScrollingDelegate += CarouselBegunScrolling;
		}

		Profile p = ProfileManager.currentProfile;
		List<DartComponent.DiscriminatedUnion> barrelItems = new List<DartComponent.DiscriminatedUnion>();
		List<DartComponent.DiscriminatedUnion> shaftItems = new List<DartComponent.DiscriminatedUnion>();
		List<DartComponent.DiscriminatedUnion> flightItems = new List<DartComponent.DiscriminatedUnion>();

		// Create all owned darts' components
		foreach (DartBarrel item in System.Enum.GetValues(typeof(DartBarrel)) ) { 
			// Only enum values whose catalogue identifier is in the inventory are kept;
			// LoadCarousel later switches on each union's type to choose which part field to read.
			if (p.inventory.ownsItemId(item.GetCatalogueIdentifier())) {
				DartComponent.DiscriminatedUnion du = new DartComponent.DiscriminatedUnion ();
				du.Barrel = item;
				barrelItems.Add (du);
			}
		}

		foreach (DartShaft item in System.Enum.GetValues(typeof(DartShaft))) {
			if (p.inventory.ownsItemId(item.GetCatalogueIdentifier())) {
				DartComponent.DiscriminatedUnion du = new DartComponent.DiscriminatedUnion ();
				du.Shaft = item;
				shaftItems.Add(du);
			}
		}

		foreach (DartFlight item in System.Enum.GetValues(typeof(DartFlight))) {
			if (p.inventory.ownsItemId(item.GetCatalogueIdentifier())) {
				DartComponent.DiscriminatedUnion du = new DartComponent.DiscriminatedUnion ();
				du.Flight = item;
				flightItems.Add(du);
			}
		}

		// Load the items
		LoadCarousel(flightsCarousel, flightItems.ToArray(), flightTemplateItem);
		LoadCarousel(shaftsCarousel, shaftItems.ToArray(), shaftTemplateItem);
		LoadCarousel(barrelsCarousel, barrelItems.ToArray(), barrelTemplateItem);
		// The templates serve only as prototypes, so once all three carousels hold their clones
		// they are removed from the scene.
		Destroy(flightTemplateItem);
		Destroy(shaftTemplateItem);
		Destroy(barrelTemplateItem);

		// Set current selections
		flightsCarousel.SelectChildByFunction((GameObject go, int idx) => { 
			DartComponent.Flight flight = go.GetComponent<DartComponent.Flight>();
			return flight.flight == p.darts[0].flight;
		}, false);
		shaftsCarousel.SelectChildByFunction((GameObject go, int idx) => { 
			DartComponent.Shaft shaft = go.GetComponent<DartComponent.Shaft>();
			return shaft.shaft == p.darts[0].shaft;
		}, false);
		barrelsCarousel.SelectChildByFunction((GameObject go, int idx) => { 
			DartComponent.Barrel barrel = go.GetComponent<DartComponent.Barrel>();
			return barrel.barrel == p.darts[0].barrel;
		}, false);
		newButton.Configure (0);

		ConfigureUI ();
		SceneFader.FadeIn ();
	}

	void OnDestroy() {
		foreach (CarouselStage cs in carouselStages) {
			cs.childSelectedDelegate -= CarouselChildSelected;
			cs.begunScrollingDelegate -= CarouselBegunScrolling;
		}
	}
	
	void LoadCarousel(CarouselStage carousel, DartComponent.DiscriminatedUnion[] dartComponents, GameObject templateContainer) { 
		foreach (var du in dartComponents) {
			var component = du;
			string path = component.AssetPath();
			GameObject go = Resources.Load(path, typeof(GameObject)) as GameObject;
			// A prefab missing from Resources is logged and skipped, so a carousel can hold fewer
			// items than the profile owns.
			if (go == null) {
				Debug.Log ("Failed to load item asset at Path = " + path);
				continue;
			}
			
			GameObject child = Instantiate(go);
			GameObject container = Instantiate(templateContainer);
			// The child count only grows when a container is parented further down this loop, so
			// items are numbered 0, 1, 2 in load order and a skipped asset takes no number.
			container.name = "Item " + carousel.transform.childCount;
			child.transform.parent = container.transform.FindChild ("Animator Object");
			child.transform.localPosition = Vector3.zero;
			// World rotation is set, not local, so the model faces 90 degrees about X however the
			// carousel itself is turned.
			child.transform.rotation = Quaternion.Euler (90, 0, 0);

			// Apply item name
			CarouselItem carouselItem = container.GetComponent<CarouselItem>();
			// The part's string value is the localisation key; the localised text names the model
			// and also fills the item's title and label.
			child.name = carouselItem.nameLabel.GetLocalisedStringForKey (component.GetStringValue ());
			carouselItem.title = child.name;
			carouselItem.nameLabel.SetText (child.name);

			// Attach a component to represent some dart part
			container.transform.parent = carousel.transform;
			// The added component records which part this item shows, so selection code can read
			// it back from the selected child.
			switch (component.type) {
			case DiscriminatedUnion.ComponentType.Barrel: 
				Barrel b = carouselItem.gameObject.AddComponent<DartComponent.Barrel>();
				b.barrel = (DartBarrel)component.barrel;
				break;
			case DiscriminatedUnion.ComponentType.Shaft:
				Shaft s = carouselItem.gameObject.AddComponent<DartComponent.Shaft>();
				s.shaft = (DartShaft)component.shaft;
				break;
			case DiscriminatedUnion.ComponentType.Flight:
				Flight f = carouselItem.gameObject.AddComponent<DartComponent.Flight>();
				f.flight = (DartFlight)component.flight;
				break;
			}
		}
		
		Resources.UnloadUnusedAssets(); 
	}

	void HideUI () {
		saveButton.gameObject.SetActive (false);
	}

	void ConfigureUI () {
		// This is always true, so the button is hidden only between a carousel starting to scroll
		// and a child being selected.
		bool canSave = true;
		saveButton.gameObject.SetActive (canSave);
	}

	void CarouselBegunScrolling(CarouselStage stage) {
		HideUI ();
	}

	void CarouselChildSelected(CarouselStage stage, GameObject child, int itemIndex) {
		ConfigureUI ();
	}

	private void SaveChangesToProfile() {
		// Only an OnlineProfile is written; for any other profile nothing is saved, though
		// SaveButtonPushed still leaves the scene.
		OnlineProfile profile = ProfileManager.currentProfile as OnlineProfile;
		if (profile != null) {
			// Every carousel needs a selected child here, and the profile's darts are replaced by
			// this single entry.
			DartConfig[] darts = new DartConfig[1];
			var barrelComponent = barrelsCarousel.SelectedChild.GetComponent<DartComponent.Barrel>();
			var shaftComponent = shaftsCarousel.SelectedChild.GetComponent<DartComponent.Shaft>();
			var flightComponent = flightsCarousel.SelectedChild.GetComponent<DartComponent.Flight>();
			darts [0].barrel = barrelComponent.barrel;
			darts [0].shaft = shaftComponent.shaft;
			darts [0].flight = flightComponent.flight;
			profile.darts = darts;
			profile.Save();
		}
	}

	public void ProShopButtonPushed () { 
		SceneFader.FadeOutAndLoadScene (Scene.ProShop);
	}

	public void BackButtonPushed () {
		SceneFader.FadeOutAndLoadScene (Scene.Carousel);
	}
	
	public void NewButtonPushed () {
	}

	public void SaveButtonPushed () {
		SaveChangesToProfile ();
		BackButtonPushed ();
	}
}
