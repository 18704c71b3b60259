/*
 * Builds the in-game HUD screen and its message item. InGameScreenPrefab puts one child per panel
 * under the screen (timer, infraction bars, licence, messages, indications, weather, parking
 * sensor, slope, minimap, mirrors, pedals) and fills each descriptor's fields with the components
 * it creates. The observer panels and the goals and navigation panels are added only in some
 * simulator modes, read from the project container at build time. Small helpers build the repeated
 * parts, and MessagePanelItemPrefab builds the item the message panel loads as its prefab.
 */
using System.Linq;
using TellaDor.SimulatorModes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD.Prefabs
{
    [ResourceAsset("InGameScreen")]
    public class InGameScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_InGameScreen screen = HudPrefabs.Screen<HSCR_InGameScreen>("InGameScreen");
            HDES_IG_Timer timer = HudPrefabs.Child(screen, "Timer").AddComponent<HDES_IG_Timer>();
            // The timer text is on the timer object itself, not on a child.
            timer.TimerText = timer.gameObject.AddComponent<TextMeshProUGUI>();

            HDES_IG_InfractionsBar bar = HudPrefabs.Child(screen, "InfractionsBar").AddComponent<HDES_IG_InfractionsBar>();
            // Each set is four images from Bars, named Security0 to Security3 and so on.
            bar.infractionBars = Bars(bar, "Security");
            bar.counterInfraction = HudPrefabs.Child(bar, "SecurityCount").AddComponent<Text>();
            bar.errorBars = Bars(bar, "Efficiency");
            // Security bars feed infractionBars and Efficiency bars feed errorBars, each with its
            // own counter text.
            bar.counterError = HudPrefabs.Child(bar, "EfficiencyCount").AddComponent<Text>();

            HDES_IG_DriverLicensePanel license = HudPrefabs.Child(screen, "DriverLicensePanel").AddComponent<HDES_IG_DriverLicensePanel>();
            license.licensePoints = HudPrefabs.Child(license, "Points").AddComponent<Text>();
            // The licence keeps its bars as GameObjects, so the images are mapped to their
            // objects.
            license.bars = Bars(license, "Bar").Select(b => b.gameObject).ToList();

            HDES_IG_MessagePanel messages = HudPrefabs.Child(screen, "MessagePanel").AddComponent<HDES_IG_MessagePanel>();
            messages.verticalLayout = HudPrefabs.Child(messages, "Messages").AddComponent<VerticalLayoutGroup>();
            // Loaded by the name MessagePanelItemPrefab registers; the panel is given the prefab
            // itself, not an instance.
            messages.messagePanelPrefab = Resources.Load<GameObject>("IG_MessagePanelPrefab");

            HDES_IG_IndicationsPanel indications = HudPrefabs.Child(screen, "IndicationsPanel").AddComponent<HDES_IG_IndicationsPanel>();
            indications.indicationBody = indications.gameObject.AddComponent<CanvasGroup>();
            indications.indicationImage = HudPrefabs.Child(indications, "Icon").AddComponent<Image>();
            indications.indicationText = HudPrefabs.Child(indications, "Text").AddComponent<Text>();

            HDES_IG_WeatherAndTime weather = HudPrefabs.Child(screen, "WeatherAndTime").AddComponent<HDES_IG_WeatherAndTime>();
            weather.weatherIcon = HudPrefabs.Child(weather, "Weather").AddComponent<Image>();
            weather.timeIcon = HudPrefabs.Child(weather, "Time").AddComponent<Image>();

            HDES_IG_ParkingSensorPanel parking = HudPrefabs.Child(screen, "ParkingSensorPanel").AddComponent<HDES_IG_ParkingSensorPanel>();
            parking.ParkingSensorPanel = parking.gameObject.AddComponent<CanvasGroup>();
            // Header and body each get their own clip name; the side images and the distance text
            // sit inside the body.
            parking.ParkingSensorHeader = Sliding(parking, "Header", "sliding_parkingSensor");
            parking.ParkingSensorBody = Sliding(parking, "Body", "slidingBody_parkingSensor");
            parking.LeftSensorImage = HudPrefabs.Child(parking.ParkingSensorBody, "Left").AddComponent<Image>();
            parking.RightSensorImage = HudPrefabs.Child(parking.ParkingSensorBody, "Right").AddComponent<Image>();
            parking.ParkingSensorText = HudPrefabs.Child(parking.ParkingSensorBody, "Distance").AddComponent<TextMeshProUGUI>();

            HDES_IG_SlopePanel slope = HudPrefabs.Child(screen, "SlopePanel").AddComponent<HDES_IG_SlopePanel>();
            // The slope fields hold GameObjects, not the Text and Image added to them.
            slope.INFSlope = HudPrefabs.Child(slope, "Grade").AddComponent<Text>().gameObject;
            slope.SlopeSign = HudPrefabs.Child(slope, "Sign").AddComponent<Image>().gameObject;

            HDES_IG_MinimapPanel map = HudPrefabs.Child(screen, "MinimapPanel").AddComponent<HDES_IG_MinimapPanel>();
            // RootPanel is the minimap object itself; its CanvasGroup is added but not stored.
            map.RootPanel = map.gameObject;
            map.gameObject.AddComponent<CanvasGroup>();
            map.Background = HudPrefabs.Child(map, "Background");
            map.Background.AddComponent<Image>().sprite = Resources.Load<Sprite>("HUD/IG_Minimap");
            map.DragArea = HudPrefabs.Child(map, "DragArea");
            map.DragArea.AddComponent<minimap.MinimapDragArea>();
            // The map gets a nested Canvas of its own under the panel.
            map.miniMapCanvas = HudPrefabs.Child(map, "MapCanvas").AddComponent<Canvas>();

            GameObject rearview = HudPrefabs.Child(screen, "RearviewPanel");
            // Both mirror panels are children of the shared RearviewPanel object.
            Rearview(rearview, "LeftRearview", false);
            Rearview(rearview, "RightRearview", true);

            // The mode is read once, when the screen is built, so the mode at that moment decides
            // which panels exist; a later change of mode adds or removes none.
            var modes = ProjectContext.Instance.Container.Resolve<ISimulatorModes>();
            if (modes.IsReplayMode() || modes.IsInstructorMode())
            {
                Observer(screen);
            }

            if (ProjectContext.Instance.Container.Resolve<ISimulatorModes>().Mode == Mode.TrainingManager)
            {
                Goals(screen);
                Navigation(screen);
            }

            // The pedal panel and its three descriptors share one GameObject, and each
            // descriptor's bar is a child of it.
            GameObject pedals = HudPrefabs.Child(screen, "PedalIndicationPanel");
            pedals.AddComponent<HDES_PedalIndicationPanel>();
            // Each bar is named Accelerator, Brake or Clutch, and its title uses that same word as
            // its locution key.
            Pedal(pedals.AddComponent<HDES_AcceleratorDescriptor>(), "Accelerator");
            Pedal(pedals.AddComponent<HDES_BrakeDescriptor>(), "Brake");
            Pedal(pedals.AddComponent<HDES_ClutchDescriptor>(), "Clutch");
            return screen.gameObject;
        }

        /// <summary>
        /// The goals of a Training Manager exercise: a row per goal slot with its name, count and check.
        /// </summary>
        private static void Goals(Component screen)
        {
            HDES_IG_GoalsPanel goals = HudPrefabs.Child(screen, "GoalsPanel").AddComponent<HDES_IG_GoalsPanel>();
            goals.panel = HudPrefabs.Child(goals, "Goals");
            // One row per slot up to HDES_IG_GoalsPanel.MaxObjectives, each appended to the
            // panel's goals list with its root, name, value and check parts.
            for (int i = 0; i < HDES_IG_GoalsPanel.MaxObjectives; i++)
            {
                GameObject row = HudPrefabs.Child(goals.panel.transform, "Goal" + i);
                goals.goals.Add(new UIGoal { root = row, goalName = HudPrefabs.Child(row.transform, "Name").AddComponent<Text>(), goalValue = HudPrefabs.Child(row.transform, "Value").AddComponent<Text>(), check = HudPrefabs.Child(row.transform, "Check").AddComponent<Image>() });
            }
        }

        /// <summary>
        /// The navigation panel of a Training Manager exercise: the arrow to the target a script
        /// gives, its distance and their background, hidden until a script starts it.
        /// </summary>
        private static void Navigation(Component screen)
        {
            HDES_IG_NavigationSystem navigation = HudPrefabs.Child(screen, "NavigationSystem").AddComponent<HDES_IG_NavigationSystem>();
            // The cast holds because Child always gives the object a RectTransform.
            navigation.overlayCanvas = (RectTransform)navigation.transform;
            navigation.Background = navigation.gameObject.AddComponent<Image>();
            // The background is disabled as a component, while the arrow and the distance are
            // deactivated as objects.
            navigation.Background.enabled = false;
            navigation.arrowSpriteRectTransform = (RectTransform)HudPrefabs.Child(navigation, "Arrow").transform;
            navigation.arrowSpriteRectTransform.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("HUD/IG_NavigationArrow");
            navigation.arrowSpriteRectTransform.gameObject.SetActive(false);
            navigation.distanceText = HudPrefabs.Child(navigation, "Distance").AddComponent<Text>();
            navigation.distanceText.gameObject.SetActive(false);
        }

        /// <summary>
        /// The observer's readouts of the replayed telemetry (gear, speed, rpm, retarder) and its
        /// slope sign, which show in a product with an observer panel.
        /// </summary>
        private static void Observer(Component screen)
        {
            HDES_IG_ObserverPanel observer = HudPrefabs.Child(screen, "ObserverPanel").AddComponent<HDES_IG_ObserverPanel>();
            observer.gameObject.AddComponent<CanvasGroup>();
            // Gear and LittleGear each get a text and two arrow images from GearText.
            observer.gears = GearText(observer, "Gear");
            observer.littleGear = GearText(observer, "LittleGear");
            // Only ValueText is set in each units display.
            observer.velocity = new AbstractHComponentDescriptor.UnitsDisplay { ValueText = HudPrefabs.Child(observer, "Velocity").AddComponent<TextMeshProUGUI>() };
            observer.rpm = new AbstractHComponentDescriptor.UnitsDisplay { ValueText = HudPrefabs.Child(observer, "RPM").AddComponent<TextMeshProUGUI>() };
            observer.RetarderCanvas = HudPrefabs.Child(observer, "Retarder").AddComponent<CanvasGroup>();
            // The retarder text sits on the same object as its CanvasGroup.
            observer.RetarderText = observer.RetarderCanvas.gameObject.AddComponent<Text>();

            HDES_IG_PO_SlopePanel slope = HudPrefabs.Child(screen, "POSlopePanel").AddComponent<HDES_IG_PO_SlopePanel>();
            slope.gameObject.AddComponent<CanvasGroup>();
            // The sign and grade fields hold GameObjects; the sign loads the HUD/IG_PO_Slope
            // sprite.
            slope.SlopePanel = HudPrefabs.Child(slope, "Sign");
            slope.SlopePanel.AddComponent<Image>().sprite = Resources.Load<Sprite>("HUD/IG_PO_Slope");
            slope.SlopeText = HudPrefabs.Child(slope, "Grade");
            slope.SlopeText.AddComponent<Text>();
        }

        private static AbstractHComponentDescriptor.LedGearText GearText(Component parent, string name)
        {
            GameObject gear = HudPrefabs.Child(parent, name);
            // The gear text is on the named object, and the short and long arrows are its
            // children.
            return new AbstractHComponentDescriptor.LedGearText
            {
                Gear = gear.AddComponent<Text>(),
                ShortGearArrow = HudPrefabs.Child(gear.transform, "Short").AddComponent<Image>(),
                LongGearArrow = HudPrefabs.Child(gear.transform, "Long").AddComponent<Image>()
            };
        }

        /// <summary>
        /// A mirror's panel: the blind-spot lamp and the lane image.
        /// </summary>
        private static void Rearview(GameObject parent, string name, bool right)
        {
            IG_RearviewPanelHandler panel = HudPrefabs.Child(parent.transform, name).AddComponent<IG_RearviewPanelHandler>();
            // Only this flag tells the two mirror panels apart; both load the same blind-spot
            // sprite.
            panel.isRightRearview = right;
            panel.BlindSpotImage = HudPrefabs.Child(panel, "BlindSpot").AddComponent<Image>();
            panel.BlindSpotImage.sprite = Resources.Load<Sprite>("HUD/IG_BlindSpot");
            panel.LaneImage = HudPrefabs.Child(panel, "Lane").AddComponent<Image>();
        }

        private static Image[] Bars(Component parent, string name)
        {
            // Always four images, named by adding 0 to 3 to the name: Security gives Security0 to
            // Security3.
            Image[] bars = new Image[4];
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i] = HudPrefabs.Child(parent, name + i).AddComponent<Image>();
            }
            return bars;
        }

        /// <summary>
        /// A part that slides in and out with its clip.
        /// </summary>
        private static CanvasGroup Sliding(Component parent, string name, string clip)
        {
            GameObject part = HudPrefabs.Child(parent, name);
            part.AddComponent<Animation>()[clip].length = 0.5f;
            return part.AddComponent<CanvasGroup>();
        }

        /// <summary>
        /// A pedal's bar: the fill, and the target band with its two marks inside the bar.
        /// </summary>
        private static void Pedal(HDES_PedalDescriptor pedal, string name)
        {
            GameObject bar = HudPrefabs.Child(pedal, name);
            ((RectTransform)bar.transform).sizeDelta = new Vector2(20, 100);
            pedal.Text = HudPrefabs.Label(bar.transform, "Title", name);
            pedal.FillImage = HudPrefabs.Child(bar.transform, "Fill").AddComponent<Image>();
            // The target band is an image under the bar, and its Up and Down marks are children of
            // that band, not of the bar.
            pedal.TargetTransform = HudPrefabs.Child(bar.transform, "Target").AddComponent<Image>().transform;
            pedal.UpTargetTransform = (RectTransform)HudPrefabs.Child(pedal.TargetTransform, "Up").transform;
            pedal.DownTargetTransform = (RectTransform)HudPrefabs.Child(pedal.TargetTransform, "Down").transform;
            pedal.NeutralColor = Color.white;
            pedal.TargetColor = Color.white;
            pedal.RightColor = Color.green;
            pedal.WrongColor = Color.red;
        }
    }

    [ResourceAsset("IG_MessagePanelPrefab")]
    public class MessagePanelItemPrefab : IResourceBuilder
    {
        public Object Build()
        {
            // The item's root is named Message, not after its resource name.
            GameObject item = new GameObject("Message", typeof(RectTransform), typeof(CanvasGroup));
            HDES_IG_MessagePanelPrefab descriptor = item.AddComponent<HDES_IG_MessagePanelPrefab>();
            descriptor.icon = HudPrefabs.Child(descriptor, "Icon").AddComponent<Image>();
            descriptor.message = HudPrefabs.Child(descriptor, "Text").AddComponent<Text>();
            return item;
        }
    }
}
