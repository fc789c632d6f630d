/*
 * Shows and hides a campaign beacon's banner on a galaxy map object and passes taps on the beacon
 * to the player shape. Enabling the component, the end of a relic introduction and the end of
 * alliance build mode each show the banner and start a coroutine that may hide it again. Relic
 * introductions and build mode hide it. Two static flags are shared by every beacon: one blocks
 * taps and re-showing during build mode, and the other records that the timed banner already ran
 * once this session. A tap sets a flag that lasts until a campaign step completes, and starts a
 * short cooldown that drops further taps.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler
{
  #region using directives

  using System.Collections;

  using Common.Constants;
  using Common.Constants.Campaign.Enum;
  using Common.Enum;

  using GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
  using GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;

  using GameEvents;

  using GameEvents.InheritedGameEvents.RelicEvents;

  using GameSystems.Campaign;

  using Metrics;

  using UnityEngine;

  using Utility;

  #endregion

  public class BeaconObject : MonoBehaviour
  {
    #region Fields

    public Transform BeaconTransform;

    public GameObject BeaconNotifier;

    public GameObject BeaconButton;

    public GameObject BeaconIdleRipple;

    /// <summary>
    /// Static, so once any beacon's banner has run its timed display, later beacons hide theirs
    /// without waiting.
    /// </summary>
    public static bool IsBannerAlreadyShownForThisSession;

    public GameObject OverseerIcon;

    public GameObject PlayerIcon;

    /// <summary>
    /// Static and set only by the build-mode handlers. While true, taps are ignored and
    /// EnableNotifier returns without showing the banner.
    /// </summary>
    public static bool IsBeaconTappingDisable; 

    /// <summary>
    /// Length of the tap cooldown in seconds. With the default of 2, a second tap within two
    /// seconds of the first does nothing.
    /// </summary>
    public int BeaconCooldownSeconds = 2;

    public GameObject TutorialArrowPrefab;

    private GalaxyObject _parent;

    /// <summary>
    /// Read again on each access from the current campaign step, so icon choice and hide logic
    /// follow step changes without being notified.
    /// </summary>
    private CampaignTargetType TargetType
    {
      get
      {
        return CampaignCache.CurrentCampaignStepConstant.TargetType;
      }
    }

    #endregion

    #region Enumerators

    private System.TimeSpan _bannerToDisappearTimeSeconds;

    private bool _onCoolDown = false;

    private bool _beaconTapped = false;

    #endregion

    #region Unity lifecycle

    public void SetParent(GalaxyObject galaxyObject)
    {
      _parent = galaxyObject;
    }

    private void Awake()
    {
      // Converted once here from the configured seconds; WaitAndDisableBeaconNotification reads it
      // back as a float.
      _bannerToDisappearTimeSeconds = System.TimeSpan.FromSeconds(Conf.Instance.CampaignConstant.BannerToDisappearTimeSeconds);
      // Subscribed once in Awake, unlike the relic and build-mode listeners, which follow the
      // enabled state.
      Events.AddListener<CampaignStepCompletedEvent>(HandleCampaignStepCompleted);
    }

    private void OnEnable()
    {
      Events.AddListener<RelicIntroductionStartedEvent>(HandleRelicIntroductionStarted);
      Events.AddListener<RelicIntroductionEndedEvent>(HandleRelicIntroductionEnded);
      Events.AddListener<GalaxyMap.GameEvent.AllianceStartMapBuildModeEvent>(HandleAllianceStartMapBuildModeEvent);
      Events.AddListener<GalaxyMap.GameEvent.AllianceStopMapBuildModeEvent>(HandleAllianceStopMapBuildModeEvent);
      EnableNotifier();
    }

    private void OnDisable()
    {
      Events.RemoveListener<RelicIntroductionStartedEvent>(HandleRelicIntroductionStarted);
      Events.RemoveListener<RelicIntroductionEndedEvent>(HandleRelicIntroductionEnded);
      Events.RemoveListener<GalaxyMap.GameEvent.AllianceStartMapBuildModeEvent>(HandleAllianceStartMapBuildModeEvent);
      Events.RemoveListener<GalaxyMap.GameEvent.AllianceStopMapBuildModeEvent>(HandleAllianceStopMapBuildModeEvent);
    }

    private void HandleRelicIntroductionEnded(RelicIntroductionEndedEvent e)
    {
      EnableNotifier();
    }

    private void HandleRelicIntroductionStarted(RelicIntroductionStartedEvent e)
    {
      ToggleBeaconNotification(false);
    }

    private void HandleAllianceStartMapBuildModeEvent(GalaxyMap.GameEvent.AllianceStartMapBuildModeEvent e)
    {
      ToggleBeaconNotification(false);
      IsBeaconTappingDisable = true;
    }

    private void HandleAllianceStopMapBuildModeEvent(GalaxyMap.GameEvent.AllianceStopMapBuildModeEvent e)
    {
      EnableNotifier();
      IsBeaconTappingDisable = false;
    }

    private void EnableNotifier()
    {
      if (IsBeaconTappingDisable)
      {
        return;
      }

      ToggleBeaconNotification(true);
      _onCoolDown = false;
      // Stopping every coroutine cancels both a pending hide and a running cooldown, which is why
      // _onCoolDown is cleared just above. The new hide coroutine then restarts the timing.
      StopAllCoroutines();
      StartCoroutine(WaitAndDisableBeaconNotification());
    }

    private void HandleCampaignStepCompleted(CampaignStepCompletedEvent e)
    {
      _beaconTapped = false;
    }

    private IEnumerator WaitAndDisableBeaconNotification()
    {
      // A beacon already tapped in the current campaign step hides its banner at once when shown
      // again. When the target is a player and the beacon hasn't been tapped, neither branch runs
      // and the banner stays shown.
      if (_beaconTapped)
      {
        ToggleBeaconNotification(false);
      }
      else if (TargetType != CampaignTargetType.Player)
      {
        // Only the first timed display in a session waits. For example, with 5 configured seconds
        // the first banner stays for 5 seconds and later ones hide in the same frame.
        if (!IsBannerAlreadyShownForThisSession)
        {
          yield return new WaitForSeconds((float)_bannerToDisappearTimeSeconds.TotalSeconds);
          IsBannerAlreadyShownForThisSession = true;
        }

        ToggleBeaconNotification(false);
      }
    }

    /// <param name="isActive">sets the visibility of the beacon notification</param>
    private void ToggleBeaconNotification(bool isActive)
    {
      // Icons and the Animator are switched only when showing; hiding just turns off the notifier
      // and ripple. Overseer targets get the overseer icon with the Animator stopped, and any
      // other target gets the player icon with it running.
      if (isActive)
      {
        if (TargetType == CampaignTargetType.Overseer)
        {
          OverseerIcon.SetActive(true);
          PlayerIcon.SetActive(false);
          GetComponent<Animator>().enabled = false;
        }
        else
        {
          OverseerIcon.SetActive(false);
          PlayerIcon.SetActive(true);
          GetComponent<Animator>().enabled = true;
        }
      }

      BeaconNotifier.gameObject.SetActive(isActive);
      BeaconIdleRipple.SetState(isActive);
    }

    private void Update()
    {
      // Spins the beacon by one degree per frame around its forward axis, so the spin speed
      // follows the frame rate.
      BeaconTransform.Rotate(Vector3.forward, 1);
    }

    public void HandleBeaconObjectTapped()
    {
      // Taps are dropped while build mode disables tapping or while a cooldown runs.
      if (!IsBeaconTappingDisable)
      {

        if (!_onCoolDown)
        {
          // Must run before the banner is hidden below, because it reads the notifier's active
          // state to tell a tap with banner from one without.
          RecordMetrics();
          Events.Fire(new CampaignActivateTrackingEvent());
          ((PlayerShape)GalaxyObjectShapeShifter.Instance.GetShapeShifter(CommonData.TypeEnums.GalaxyObjectType.PlayerShape)).HandleBeaconInteraction(_parent);

          ToggleBeaconNotification(false);
          // Stays set until a campaign step completes, so showing the banner again in the same
          // step hides it at once.
          _beaconTapped = true;
          StartCoroutine(HandleBeaconCooldown());
        }
      }
    }

    private IEnumerator HandleBeaconCooldown()
    {
      _onCoolDown = true;
      yield return new WaitForSeconds(BeaconCooldownSeconds);
      _onCoolDown = false;
    }

    private void RecordMetrics()
    {
      if (ClientCache.IsPlayerCreated)
      {
        // Metrics are logged only once a player has been created.
        if (BeaconNotifier.gameObject.activeSelf)
        {
          MetricsWrapper.LogMetrics("campaign:beaconTapped:withBanner");
        }
        else
        {
          MetricsWrapper.LogMetrics("campaign:beaconTapped:noBanner");
        }
      }
    }
    #endregion
  }
}
