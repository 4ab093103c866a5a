/*
 * Each call fills one row of the end-of-race table and starts that row's slide-in tween. Every
 * call delays its tween by one more than the call before, so the rows appear in call order.
 * reduceTime pulls the next delay back by one.
 */
using UnityEngine;

public class EndRaceTable : MonoBehaviour
{

    int delay = 0;

    public void setTime(int pos, float time, float best, Color col, string Name, bool player = false)
    {
        Transform carItem = transform.FindChild("racer" + pos);
        carItem.FindChild("ico").GetComponent<UISprite>().color = col;

        carItem.FindChild("lbl_time").GetComponent<UILabel>().text = MathExt.formatTime(time);

        carItem.FindChild("lbl_bestlap").GetComponent<UILabel>().text = MathExt.formatTime(best);

        carItem.FindChild("lbl_Name").GetComponent<UILabel>().text = Name;

        TweenPosition tw = carItem.GetComponent<TweenPosition>();

        if (player)
        {
            Highlight.SetAnchor(carItem.gameObject, -10, -10, 10, 10);
        }

        tw.enabled = true;
        tw.delay = delay;
        delay += 1;
    }

    public void reduceTime()
    {
        delay -= 1;
    }

    public UISprite Highlight;
}
