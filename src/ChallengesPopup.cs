/*
 * Lists the player's current challenges followed by new challenges, and keeps the list in step
 * with the game context while the popup is open. On each appearance it rebuilds the list and
 * subscribes to removal events on the challenge groups. It also reports how many new and existing
 * challenges are visible; OnAfterDisappear removes the subscriptions. Removing a challenge or
 * new-challenge entity rebuilds the list, while removing a challenge command only refreshes the
 * items. While any item runs a rewarded flow, a CanvasGroup makes the whole popup non-interactive.
 */
using BrataRen.MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using Entitas;

public class ChallengesPopup : Menu
{
    public Button closeButton;
    public ListController list;

    void Start ()
    {
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }

    protected override void OnBeforeAppear()
    {
        base.OnBeforeAppear();

        CreateList();        

        // Paired with the unsubscribes in OnAfterDisappear.
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AnyOf(GameMatcher.Challenge, GameMatcher.NewChallenge))
            .OnEntityRemoved += OnChallengeUpdated;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.ChallengeCommand)
            .OnEntityRemoved += OnCommandRemoved;

        var entities = Contexts.sharedInstance.game.GetGroup(GameMatcher.AnyOf(GameMatcher.Challenge, GameMatcher.NewChallenge)).GetEntities();
        // hasNewChallenge is checked first, so an entity with both components counts only as a
        // reward; e.g. 2 new and 3 existing send counts 2 and 3.
        int countReward = 0, countRemove = 0;
        foreach (var ent in entities)
        {
            if (ent.hasNewChallenge)
                countReward++;
            else if (ent.hasChallenge)
                countRemove++;
        }

        // Events are skipped when a count is zero.
        if (countReward > 0)
        {
            AnalyticsUtils.SendRewardedEvent("instant_challenge",
                "visible",
                countReward.ToString());
        }

        if(countRemove > 0)
        {
            AnalyticsUtils.SendRewardedEvent("remove_challenge",
                "visible",
                countRemove.ToString());
        }
    }

    protected override void OnAfterDisappear()
    {
        base.OnAfterDisappear();

        Contexts.sharedInstance.game.GetGroup(GameMatcher.AnyOf(GameMatcher.Challenge, GameMatcher.NewChallenge))
            .OnEntityRemoved -= OnChallengeUpdated;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.ChallengeCommand)
            .OnEntityRemoved -= OnCommandRemoved;
    }

    private void OnChallengeUpdated(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        CreateList();
    }

    private void OnCommandRemoved(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        UpdateList();
    }

    private void CreateList()
    {
        var challenges = ChallengeUtils.GetChallenges();
        list.CreateList(challenges.Count, OnChallengeListItemCreated, (go) => { go.GetComponent<ChallengeItem>().Reset(); });

        // New challenges are appended after the regular ones, each lambda capturing its own
        // entity.
        foreach (var ent in ChallengeUtils.GetNewChallenges())
        {
            list.AddElement((go) => {
                var c = go.GetComponent<ChallengeItem>();
                c.SetChallenge(ent);
                
                c.onRewardedStart += Item_OnRewardedStarted;
                c.onRewardedEnd += Item_OnRewardedEnded;                
            });
        } 
    }

    private void Item_OnRewardedStarted()
    {
        // Adds a CanvasGroup on first use so interaction can be blocked.
        var cg = this.GetComponent<CanvasGroup>();
        if (cg == null)
            cg = this.gameObject.AddComponent<CanvasGroup>();

        cg.interactable = false;
    }

    private void Item_OnRewardedEnded()
    {
        // Only an existing CanvasGroup is re-enabled; none is created here.
        var cg = this.GetComponent<CanvasGroup>();
        if (cg != null)
            cg.interactable = true;

    }

    private void UpdateList()
    {
        foreach (var go in list.GetElements())
        {
            var c = go.GetComponent<ChallengeItem>();
            c.UpdateUI();
        }
    }

    private void OnChallengeListItemCreated(int index, GameObject go)
    {
        // index follows the order GetChallenges returns, fetched again for each item.
        var challenges = ChallengeUtils.GetChallenges();
        var c = go.GetComponent<ChallengeItem>();
        c.SetChallenge(challenges[index]);

        c.onRewardedStart += Item_OnRewardedStarted;
        c.onRewardedEnd += Item_OnRewardedEnded;
    }

    private void OnCloseButtonClicked()
    {
        // Counts are taken after closing, from the live entities, and sent with the close action.
        menuManager.Close<ChallengesPopup>();

        int countReward = 0, countRemove = 0;

        var entities = Contexts.sharedInstance.game.GetGroup(GameMatcher.AnyOf(GameMatcher.Challenge, GameMatcher.NewChallenge)).GetEntities();
        foreach(var ent in entities)
        {
            if (ent.hasNewChallenge)
                countReward++;
            else if (ent.hasChallenge)
                countRemove++;
        }

        if (countReward > 0)
            AnalyticsUtils.SendRewardedEvent("instant_challenge", "close", countReward.ToString());
        
        if(countRemove > 0)
            AnalyticsUtils.SendRewardedEvent("remove_challenge", "close", countRemove.ToString());
    }
}
