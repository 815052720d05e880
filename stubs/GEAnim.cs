// Stand-in for the UI animation asset: MoveOut leaves the element shown a moment, then deactivates it.
using System.Collections;
using UnityEngine;

public class GEAnim : MonoBehaviour
{
    private int plays;

    public void MoveOut()
    {
        StartCoroutine(Out(++plays));
    }

    IEnumerator Out(int play)
    {
        yield return new WaitForSeconds(1.5f);
        // A newer MoveOut restarts the wait.
        if (play == plays)
            gameObject.SetActive(false);
    }
}
