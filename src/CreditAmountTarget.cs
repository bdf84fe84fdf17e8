/*
 * Keeps a label's value in Target and shows it on the same object's TextMesh, either at once or
 * counting up from the old value over the given seconds. Target changes immediately, so a second
 * increment during a count builds on it.
 */
using System.Collections;
using UnityEngine;

public class CreditAmountTarget : MonoBehaviour
{
    public double Target = 0;

    public void Increment(double amount, bool immediate, float seconds)
    {
        Target += amount;
        if (immediate)
        {
            GetComponent<TextMesh>().text = Target.ToString();
        }
        else
        {
            StartCoroutine(CountUp(Target - amount, seconds));
        }
    }

    private IEnumerator CountUp(double from, float seconds)
    {
        for (float elapsed = 0; elapsed < seconds; elapsed += Time.deltaTime)
        {
            // For example, going from 9900 to 10000 over one second shows 9950 at half a second,
            // then exactly Target once the loop ends.
            GetComponent<TextMesh>().text = System.Math.Round(from + (Target - from) * elapsed / seconds).ToString();
            yield return null;
        }
        GetComponent<TextMesh>().text = Target.ToString();
    }
}
