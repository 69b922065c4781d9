/*
 * Prestige perk picker. On appearing it reuses the player's stored perk choices, or rolls
 * Constants.Game.NUMBER_OF_PERKS new ones and saves them on the prestige component. It then
 * creates one card per perk, and the cards flip into view one after another. Each card is given
 * Prestige as its callback, and a successful rewarded video calls Prestige with all stored perks.
 * Prestige applies the prestige, reports which option was chosen, publishes the perks and presents
 * the completion popup. The cards are destroyed when the popup disappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using BrataRen.MenuSystem;

using UnityEngine;
using UnityEngine.UI;

public class PickPerkPopup : Menu
{
    public TMPro.TextMeshProUGUI diamondReward;
    public TMPro.TextMeshProUGUI goldBoostReward;

    public GameObject perkContent;
    public GameObject prekUiPrefab;
    public GameObject container;

    public Button rewardedButton;
    public GameObject rewardedText;
    public GameObject rewardedLoadingImage;

    private const float PERK_DELAY_TIME = 0.5f;
    private const float PERK_ROTATE_TIME = 0.2f;
    private const float PERK_ROTATE_DELAY_TIME = 0.1f;

    /// <summary>
    /// Links each shown perk to its card. Keys must be distinct, because Add throws
    /// ArgumentException on a repeated perk.
    /// </summary>
    private Dictionary<PerkData, GameObject> generatedPerks = new Dictionary<PerkData, GameObject>();

    private void Start()
    {
        // The reward texts are recomputed on every gold change, and the payload is ignored.
        UIBind.Instance.Bind("currency.gold", UpdateTexts);

        rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
    }

    private void UpdateTexts(object obj)
    {
        diamondReward.text = string.Format("{0}", CurrencyUtils.Minify(PrestigeUtils.GetDiamondAmount()));
        goldBoostReward.text = string.Format("+{0}%", CurrencyUtils.Minify(PrestigeUtils.GetGoldBoostAmount()));
    }

    protected override void InitBeforeEnable()
    {
        base.InitBeforeEnable();
    }

    protected override void OnBeforeAppear()
    {
        base.OnBeforeAppear();

        container.SetActive(true);

        List<PerkData> perks = Contexts.sharedInstance.game.playerEntity.prestige.selectedPerks;
        // Perks are rolled once and saved on the prestige component. Reopening the popup shows the
        // same choice for as long as selectedPerks stays set.
        if (perks == null)
        {
            perks = new List<PerkData>();

            PerkData previousPerk = null;
            for (int i = 0; i < Constants.Game.NUMBER_OF_PERKS; i++)
            {
                // Each roll is given the previous pick, and the first roll gets null.
                var selectedPerk = PerkUtils.GetRandomPrestigePerk(previousPerk);
                perks.Add(selectedPerk);
                previousPerk = selectedPerk;
            }

            Contexts.sharedInstance.game.playerEntity.prestige.selectedPerks = perks;
        }

        var index = 0;
        foreach (var perk in perks)
        {
            var perkGo = Instantiate(prekUiPrefab);
            perkGo.transform.SetParent(perkContent.transform);
            perkGo.transform.localPosition = Vector2.zero;
            perkGo.transform.localScale = Vector2.one;
            perkGo.GetComponent<PerkUIController>().Set(perk, Prestige);

            generatedPerks.Add(perk, perkGo);

            // Each card starts turned 180 degrees on Y and rotates back to 0 over 0.2 seconds.
            // Card n starts at 0.5 + n*0.1 seconds, so two cards begin flipping at 0.5 and 0.6
            // seconds.
            perkGo.transform.eulerAngles = new Vector3(0, -180, 0);
            LeanTween.rotateY(perkGo, 0, PERK_ROTATE_TIME).setDelay(PERK_DELAY_TIME + (index * PERK_ROTATE_DELAY_TIME));
            // SetVisible runs at 0.6 + n*0.1 seconds, which is 0.1 seconds into that card's
            // 0.2-second flip.
            LeanTween.delayedCall(0.6f + (index * PERK_ROTATE_DELAY_TIME), () =>
            {
                perkGo.GetComponent<PerkUIController>().SetVisible();
            });

            index++;
        }

        InitialState();

        // This event reads perks[0] and perks[1], so the list needs at least two entries here.
        AnalyticsUtils.SendPrestigeEvent("prestige",
                                        PrestigeUtils.GetDiamondAmount().ToString(),
                                        PrestigeUtils.GetGoldBoostAmount().ToString(),
                                        perks[0].id,
                                        perks[1].id);
        AnalyticsUtils.SendRewardedEvent("perk_select", "visible");
    }

    protected override void OnAfterDisappear()
    {
        base.OnAfterDisappear();

        // Destroying the cards and clearing the dictionary lets the next OnBeforeAppear rebuild
        // them without duplicate keys.
        foreach (var generated in generatedPerks)
        {
            Destroy(generated.Value);
        }

        generatedPerks.Clear();
    }

    private void OnDestroy()
    {
        UIBind.Instance.Unbind("currency.gold", UpdateTexts);
    }

    private void OnRewardedButtonClicked()
    {
        rewardedLoadingImage.SetActive(true);
        rewardedText.SetActive(false);
        rewardedButton.interactable = false;

        // Gets a 5-second limit, with InitialState passed to restore the button.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRewardedShown, OnRewardedFailed, InitialState, 5f);

        AnalyticsUtils.SendRewardedEvent("perk_select", "click");
    }

    private void OnRewardedShown()
    {
        rewardedLoadingImage.SetActive(false);
        rewardedText.SetActive(false);
        rewardedButton.interactable = false;
        rewardedButton.gameObject.SetActive(false);

        // A completed video prestiges with every stored perk, which Prestige reports as "both".
        Prestige(Contexts.sharedInstance.game.playerEntity.prestige.selectedPerks.ToArray());

        AnalyticsUtils.SendRewardedEvent("perk_select", "success");
    }

    private void OnRewardedFailed()
    {
        InitialState();

        AnalyticsUtils.SendRewardedEvent("perk_select", "fail_to_fill");
    }

    private void InitialState()
    {
        rewardedLoadingImage.SetActive(false);
        rewardedText.SetActive(true);
        rewardedButton.interactable = true;
        rewardedButton.gameObject.SetActive(true);
    }

    private void Prestige(params PerkData[] perks)
    {
        PrestigeUtils.Prestige(perks);

        var selectedPart = "both";
        // For a single perk, the loop finds its position among the cards and reports it 1-based,
        // so the second card gives "perk_2".
        if (perks.Length == 1)
        {
            int i = 0;
            for (; i < generatedPerks.Count; i++)
            {
                if (perks[0].Equals(generatedPerks.Keys.ToList()[i]))
                {
                    break;
                }
            }
            selectedPart = "perk_" + (i + 1);
        }

        // The event always names the first two cards, whichever option was selected.
        AnalyticsUtils.SendPrestigeEvent("select",
                                        PrestigeUtils.GetDiamondAmount().ToString(),
                                        PrestigeUtils.GetGoldBoostAmount().ToString(),
                                        generatedPerks.Keys.ToList()[0].id,
                                        generatedPerks.Keys.ToList()[1].id,
                                        selectedPart);

        // The chosen perks are published as a list under "selectedperks" before the completion
        // popup is presented.
        UIBind.Instance.Set("selectedperks", perks.ToList());

        menuManager.Present<PrestigeCompletedPopup>();

        AnalyticsUtils.SendRewardedEvent("perk_select", "close");
    }
}
