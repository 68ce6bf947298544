using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class Dialogue
{
    /// <summary>
    /// A new dialogue starts with one 4-second sentence, so its duration is 4 before any editing.
    /// </summary>
    public Dialogue()
    {
        Sentence firstSentence = new Sentence();
        firstSentence.duration = 4f;

        sentences.Add(firstSentence);
    }

    public float duration
    {
        get
        {
            // Sums every sentence's duration; for example, 4 and 2.5 give 6.5, and an empty list
            // gives 0.
            float duration = 0;

            foreach (Sentence sentence in sentences)
            {
                duration += sentence.duration;
            }

            return duration;
        }
    }

    [System.Serializable()]
    public class Sentence
    {
        public string localisationKey = string.Empty;
        public float duration = 4f;
        public DialogueMood mood = DialogueMood.Neutral;
    }

    /// <summary>
    /// The field initializer runs before the constructor body, so the list already exists when the
    /// constructor adds its first sentence.
    /// </summary>
    public List<Sentence> sentences = new List<Sentence>();
}
