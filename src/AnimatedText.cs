/*
 * Eases a Text's integer toward a new value with a LeanTween value tween; the current text must
 * parse as an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedText : MonoBehaviour
{
    Text animatedText;
    int targetValue;
    [SerializeField]
    float animDuration = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        animatedText = gameObject.GetComponent<Text>();
    }

    public void SetInt(int value)
    {
        targetValue = value;
        LeanTween.value(gameObject, int.Parse(animatedText.text), value, animDuration).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float val)=> {
            // Writes only while the number is short of both this call's value and the latest
            // targetValue (or past both going down), so a stale tween stops once a newer SetInt
            // points elsewhere.
            if(value >= int.Parse(animatedText.text) && targetValue > int.Parse(animatedText.text)){
                animatedText.text = ((int)val).ToString();
            }else if(value <= int.Parse(animatedText.text) && targetValue < int.Parse(animatedText.text)){
                animatedText.text = ((int)val).ToString();
            }
        });
    }
}
