/*
 * Randomizes a level piece on start unless the object is named "0". It mirrors the shadow on each
 * axis with even odds and rescales both spikes within fixed ranges. The second spike is flipped
 * horizontally half the time, and the object's name is shown as its label.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public Transform shadow;
    public Transform spike01;
    public Transform spike02;

    public TextMesh level;

    void Start()
    {
        // We don't need the text or shadow for Level0 (the floor)
        if (name != "0")
        {
            RandomShadow();
            RandomSpike01();
            RandomSpike02();
			SetText();
        }            
    }

    private void RandomShadow()
    {
        float x = 1;
        float y = 1;

        if (Random.value > 0.5f)
            x = -1;

        if (Random.value > 0.5f)
            y = -1;

        shadow.localScale = new Vector2(x, y);
    }

    private void RandomSpike01()
    {
        float x = Random.Range(0.7f, 2f);
        float y = Random.Range(0.5f, 1.2f);

        spike01.localScale = new Vector2(x, y);
    }

    private void RandomSpike02()
    {
        float x = Random.Range(0.8f, 1.1f);
        float y = Random.Range(0.4f, 1.2f);

        if (Random.value > 0.5f)
            x *= -1;

        spike02.localScale = new Vector2(x, y);
    }

    private void SetText()
    {
        level.text = name;
    }
}
