using UnityEngine;

public class Background_C : MonoBehaviour
{
    private static Background_C instance;

    public Sprite[] sprBackgrounds;         // One per Enums.RRColor, in its order
    public GameObject goSplitBackground;    // Layer over the background, hidden once the run is lost

    void Awake()
    {
        instance = this;
    }

    public void Change_To_Any_Color()
    {
        Enums.RRColor color = (Enums.RRColor)Random.Range((int)Enums.RRColor.Red, (int)Enums.RRColor.Green + 1);
        GetComponent<SpriteRenderer>().sprite = sprBackgrounds[(int)color - 1];
    }

    public void StopSplitBackground()
    {
        goSplitBackground.SetActive(false);
    }

    public static Background_C Instance
    {
        get { return instance; }
    }
}
