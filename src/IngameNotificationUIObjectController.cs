/*
 * One notification row: Show fills it from the entity and slides it in, and Close fades it,
 * collapses its height and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IngameNotificationUIObjectController : MonoBehaviour {
    public GameObject container;
    public Image image;
    public TextMeshProUGUI text;
    public TextMeshProUGUI title;

    private GameEntity entity;

	public void Show(GameEntity entity) {
		// Starts the container one width to the left, then eases x to 0 over 0.4 seconds.
		container.GetComponent<RectTransform>().anchoredPosition = new Vector2(-container.GetComponent<RectTransform>().sizeDelta.x, 0.0f);
		LeanTween.moveX(container.GetComponent<RectTransform>(), 0.0f, 0.4f).setEase(LeanTweenType.easeOutBack);
		image.sprite = SpriteLoader.GetSprite(entity.ingameNotification.image);
		text.text = entity.ingameNotification.text;
		title.text = entity.ingameNotification.title;
		this.entity = entity;
	}

	public void Close() {
		// Needs a CanvasGroup here and a VerticalLayoutGroup above. The height shrinks to 0 over
		// 0.3 seconds with a relayout each step, and destruction waits the same 0.3 seconds.
		LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0.0f, 0.3f);
		LeanTween.value(gameObject, (float value) => {
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, value);
			GetComponentInParent<VerticalLayoutGroup>().SetLayoutVertical();
		}, gameObject.GetComponent<RectTransform>().sizeDelta.y, 0.0f, 0.3f);
		LeanTween.delayedCall(0.3f, () => {
			Destroy(gameObject);
		});

		entity = null;
	}
}
