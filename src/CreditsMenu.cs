/*
 * Shows scrolling credits loaded from the Data/credits text resource. Before each appearance the
 * text is hidden and placed at world y -40. Shortly after appearing, it is shown and moved to y 60
 * over 20 seconds with LeanTween. Both the delayed call and the move are cancelled when the menu
 * disappears or the back button or background is clicked.
 */
using BrataRen.MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class CreditsMenu : Menu
{
    public Button backButton;
    public Button background;
    public Text credits;
    LTDescr tween;
    // Use this for initialization
    void Awake()
    {
        credits.text = Resources.Load<TextAsset>("Data/credits").text;
    }
    void Start()
    {
        backButton.onClick.AddListener(OnBackButtonClicked);
        background.onClick.AddListener(OnBackButtonClicked);
    }
    void OnDestroy()
    {
        backButton.onClick.RemoveAllListeners();
        background.onClick.RemoveAllListeners();
    }

    protected override void OnBeforeAppear()
    {
        base.OnBeforeAppear();
        credits.gameObject.transform.position = new Vector3(credits.gameObject.transform.position.x, -40, 0);
        credits.gameObject.SetActive(false);
    }

    protected override void OnAfterAppear()
    {
        base.OnAfterAppear();
        // Kept in tween so the 0.1 second delayed call can be cancelled if the menu closes first.
        tween = LeanTween.delayedCall(0.1f, StartCreditsScroll);
    }

    protected override void OnBeforeDisappear()
    {
        base.OnBeforeDisappear();
        LeanTween.cancel(tween.id);
        // Stops any running scroll on the text object.
        LeanTween.cancel(credits.gameObject);
    }

    void StartCreditsScroll()
    {
        credits.gameObject.SetActive(true);
        LeanTween.moveY(credits.gameObject, 60, 20);
    }


    void OnBackButtonClicked()
    {
        // Cancels the same tweens as OnBeforeDisappear, then closes.
        LeanTween.cancel(tween.id);
        LeanTween.cancel(credits.gameObject);
        GameServices.Audio.PlayEffect("uitap");
        menuManager.Close<CreditsMenu>();
    }
}
