using System.Collections;
using UnityEngine;

namespace Girls.Cards
{
    /// <summary>
    /// A ghost of a possible move: hidden until played, then it glides over the target pile and goes.
    /// </summary>
    public class HintScript : MonoBehaviour
    {
        public AbstractDeck startDeck;
        public AbstractDeck endDeck;
        public DeckGame hintDeck;

        public void SetMovingHint(AbstractDeck start, AbstractDeck end, DeckGame hint, bool play)
        {
            startDeck = start;
            endDeck = end;
            hintDeck = hint;
            gameObject.SetActive(false);
            if (play)
            {
                Play();
            }
        }

        public void Play()
        {
            gameObject.SetActive(true);
            StartCoroutine(Glide());
        }

        IEnumerator Glide()
        {
            Vector3 from = transform.position;
            Vector3 to = endDeck.transform.TransformPoint(endDeck.CalculPosition(endDeck.cards.Count, endDeck.current_y));
            for (float t = 0; t < 0.5f; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from, to, t / 0.5f);
                yield return null;
            }
            transform.position = to;
            // Rests a moment over the target so the move can be read.
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }
    }
}
