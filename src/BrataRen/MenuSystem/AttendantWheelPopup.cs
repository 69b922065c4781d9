/*
 * Shows a spinning wheel that lands on the attendant from the last "attendant_upgraded"
 * notification, then offers a rewarded video to reroll. The entity arrives through UIBind before
 * the popup appears. OnBeforeAppear fills the wheel slots from attendant config and resets
 * rotation and overlay alpha, and OnAfterAppear starts the spin. Update accelerates for three
 * seconds and fades an overlay in and out. It then coasts until the container angle enters the
 * 40-degree window around the chosen slot, slows to a stop and reveals the info and buttons. A
 * successful video passes the same entity to AttractionUtils.SelectAttendant.
 */
using System;
using BrataRen.MenuSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace BrataRen.MenuSystem
{
    public class AttendantWheelPopup : Menu
    {
        [SerializeField] private GameObject infoContainer;
        [SerializeField] private TextMeshProUGUI attendantId;
        [SerializeField] private TextMeshProUGUI boostInfo;
        [SerializeField] private GameObject wheelContainer;
        [SerializeField] private Image animatedWheel;
        [SerializeField] private GameObject buttonContainer;
        [SerializeField] private Button okButton;
        [SerializeField] private Button rewardedButton;
        [SerializeField] private GameObject rewardedContainer;
        [SerializeField] private GameObject rewardedLoading;
        [SerializeField] private WheelItem[] wheelItems;
        [SerializeField] private Sprite[] wheelItemSprites;
        
        /// <summary>
        /// Set only by OnAttendantUpgraded, and it keeps the last non-null value it received.
        /// </summary>
        private GameEntity entity;
        /// <summary>
        /// The chosen attendant's wheel slot, counted without attendant1. Update treats that slot
        /// as centered at entityIndex * 60 degrees.
        /// </summary>
        private int entityIndex;
        private bool isWheelActive;
        /// <summary>
        /// Seconds since the spin started. It is reset to 0 when the wheel stops.
        /// </summary>
        private float time;
        private float spinSpeed = 0.25f;
        /// <summary>
        /// Also sets the coasting floor: while off target, speed never drops below baseSpeed * 6,
        /// which is 2.4 degrees per frame.
        /// </summary>
        private float baseSpeed = 0.4f;
        /// <summary>
        /// Length in seconds of the acceleration phase. The overlay fade-out starts one second
        /// after it.
        /// </summary>
        private float timeThreshold = 3.0f;
        /// <summary>
        /// Speed above which the overlay starts to fade in during acceleration.
        /// </summary>
        private float speedThreshold = 5.0f;
        /// <summary>
        /// Amount added to spinSpeed each frame while accelerating; the slowdown removes 0.75 of this
        /// per frame.
        /// </summary>
        private float spinAcceleration = 0.25f;
        
        protected override void InitBeforeEnable()
        {
            base.InitBeforeEnable();
            // Bound here and unbound in OnDestroy, so the entity can arrive before OnBeforeAppear
            // reads it.
            UIBind.Instance.Bind("attendant_upgraded", OnAttendantUpgraded);
        }

        private void Start()
        {
            okButton.onClick.AddListener(onOkButtonClicked);
            rewardedButton.onClick.AddListener(onRewardedButtonClicked);
        }

        private void OnDestroy()
        {
            UIBind.Instance.Unbind("attendant_upgraded", OnAttendantUpgraded);
        }
        
        private void OnAttendantUpgraded(object obj)
        {
            // A null notification is ignored and the earlier entity is kept.
            if (obj == null)
            {
                return;
            }
            
            entity = (GameEntity) obj;
        }
        
        protected override void OnBeforeAppear()
        {
            base.OnBeforeAppear();
            SetWheelItems(entity);
            // The overlay starts fully transparent and both rotations start at zero, so the angle
            // window in Update is measured from this orientation.
            animatedWheel.color = new Color(255,255,255,0.0f);
            wheelContainer.transform.localEulerAngles = Vector3.zero;
            animatedWheel.transform.localEulerAngles = Vector3.zero;
            infoContainer.gameObject.SetActive(false);
            buttonContainer.gameObject.SetActive(false);
        }
        
        protected override void OnAfterAppear()
        {
            base.OnAfterAppear();
            isWheelActive = true;
        }
        
        private void Update()
        {
            if (isWheelActive)
            {
                time += Time.deltaTime;
                // Rotation advances by spinSpeed degrees per frame and is not scaled by deltaTime.
                // The distance turned therefore depends on frame rate, while the 3 s phase length
                // does not.
                wheelContainer.transform.localEulerAngles += new Vector3(0,0,spinSpeed);
                animatedWheel.transform.localEulerAngles += new Vector3(0,0,spinSpeed);
                if (time < timeThreshold)
                {
                    // Starting at 0.25 and adding 0.25 per frame, speed first exceeds 5 after 20
                    // frames. From then on, overlay alpha rises by 0.1 per frame.
                    if (spinSpeed > speedThreshold)
                    {
                        animatedWheel.color = new Color(255,255,255,Mathf.Clamp(animatedWheel.color.a + 0.1f, 0.0f, 1.0f));
                    }
                    spinSpeed += spinAcceleration;
                }
                else
                {
                    // From 4 s the overlay fades by 0.1 per frame. On-target braking waits until
                    // alpha is below 0.01.
                    if(time > timeThreshold + 1)
                    {
                        animatedWheel.color = new Color(255,255,255,Mathf.Clamp(animatedWheel.color.a - 0.1f, 0.0f, 255));
                    }
                    var isOnTarget = false;
                    if (time > timeThreshold)
                    {
                        if (animatedWheel.color.a < 0.01f)
                        {
                            // Both sides carry +360, so the test is entityIndex * 60 - 20 < z <
                            // entityIndex * 60 + 20. For entityIndex 2, that is 100 to 140
                            // degrees.
                            if (wheelContainer.transform.localEulerAngles.z + 360 < 360 + entityIndex * 60 + 20)
                            {
                                if (wheelContainer.transform.localEulerAngles.z + 360 > 360 + entityIndex * 60 - 20)
                                {
                                    spinSpeed = Mathf.Clamp(spinSpeed - (spinAcceleration * 0.75f), 0.0f, Single.MaxValue);
                                    isOnTarget = true;
                                }
                            }
                        }
                    }
                    
                    if (!isOnTarget)
                    {
                        // Off target, speed drops by 0.1875 per frame but not below 2.4, so the
                        // wheel keeps turning until it reaches the window. Leaving the window
                        // before stopping lifts the speed back to at least 2.4.
                        spinSpeed = Mathf.Clamp(spinSpeed - (spinAcceleration * 0.75f), baseSpeed * 6, Single.MaxValue);
                    }
                }
                
                // The stop condition is reached only after the on-target slowdown takes spinSpeed
                // under 0.1.
                if (spinSpeed < 0.1f)
                {
                    time = 0;
                    isWheelActive = false;
                    // Resets spinSpeed to baseSpeed (0.4) rather than the initial 0.25, so the next
                    // spin starts a little faster.
                    spinSpeed = baseSpeed;
                    infoContainer.gameObject.SetActive(true);
                    buttonContainer.gameObject.SetActive(true);
                    AnalyticsUtils.SendRewardedEvent("wheel_reroll","visible","1");
                    // The chosen slot gets wheelItemSprites[1] and every other slot gets sprite 0,
                    // so at least two sprites are needed.
                    for (var i = 0; i < wheelItems.Length; i++)
                    {
                        if (i == entityIndex)
                        {
                            wheelItems[i].SetBackground(wheelItemSprites[1],1.0f);
                        }
                        else
                        {
                            wheelItems[i].SetBackground(wheelItemSprites[0],1.0f);
                        }
                    }
                }
            }
        }
        
        private void SetWheelItems(GameEntity entity)
        {
            // With no entity yet, the slots and entityIndex keep their previous contents.
            if (entity == null)
            {
                return;
            }

            var entities = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.AttendantConfig).GetEntities();
            var i = 0;
            foreach (var entityInTheArray in entities)
            {
                // attendant1 gets no slot, so i counts only the other config entries, and
                // wheelItems needs one element for each of them.
                if (entityInTheArray.id.value == "attendant1")
                {
                    continue;
                }
                
                string title = entityInTheArray.info.title;
                Sprite sprite = SpriteLoader.GetSprite(entityInTheArray.info.sprite);
                var description = string.Empty;
                
                if (entityInTheArray.id.value.Equals(entity.attendant.id))
                {
                    attendantId.text = title;
                    // The *x* placeholder becomes the effect as a whole percent, truncated: an
                    // effectValue of 0.5 shows 50.
                    description = entityInTheArray.info.description.Replace("*x*", ((int)(entity.attendant.effectValue * 100)).ToString());
                    boostInfo.text = description;
                    entityIndex = i;
                }
                else
                {
                    var round = entityInTheArray.attendantConfig.round;
                    // Other slots show a random effect rounded up to a multiple of round. With min
                    // 0.25, max 0.75 and round 0.25, a draw of 0.3 gives ceil(1.2) * 0.25 = 0.5,
                    // shown as 50.
                    var value = Random.Range(entityInTheArray.attendantConfig.effectMin, entityInTheArray.attendantConfig.effectMax);
                    value = Mathf.Ceil(value / round) * round;
                    description = entityInTheArray.info.description.Replace("*x*", ((int)(value * 100)).ToString());
                }
                
                wheelItems[i].Set(title,description,sprite);
                wheelItems[i].SetBackground(wheelItemSprites[0],1.0f);
                i++;
            }
        }
        
        private void onOkButtonClicked()
        {
            menuManager.Close<AttendantWheelPopup>();
        }
        
        private void onRewardedButtonClicked()
        {
            rewardedContainer.SetActive(false);
            rewardedLoading.SetActive(true);
            // OnVideoStartAttendant is both the third callback and a 5.1 s delayed call. Either
            // path restores the reroll button and input.
            GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnSuccessAttendant, OnFailAttendant, OnVideoStartAttendant,5);
            Util.CallTimeDelayed(5.1f,()=>OnVideoStartAttendant());
            // Input is locked through the CanvasGroup on the popup's second child until a callback
            // or the delayed call unlocks it.
            transform.GetChild(1).GetComponent<CanvasGroup>().interactable = false;
            AnalyticsUtils.SendRewardedEvent("wheel_reroll","click","1");
        }

        
        private void OnVideoStartAttendant()
        {
            rewardedContainer.SetActive(true);
            rewardedLoading.SetActive(false);
            transform.GetChild(1).GetComponent<CanvasGroup>().interactable = true;
        }
        
        private void OnFailAttendant()
        {
            OnVideoStartAttendant();
            UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay",null, true);
            AnalyticsUtils.SendRewardedEvent("wheel_reroll","fail_to_fill","1");
        }
        
        private void OnSuccessAttendant()
        {
            transform.GetChild(1).GetComponent<CanvasGroup>().interactable = true;
            // Passes the stored entity, the one whose slot the wheel stopped on, to
            // AttractionUtils.SelectAttendant.
            AttractionUtils.SelectAttendant(entity);
            AnalyticsUtils.SendRewardedEvent("wheel_reroll","success","1");
        }
        
    }
}
