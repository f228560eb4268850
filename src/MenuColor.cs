/*
 * Tints the listed texts and sprites with one colour from the generator. The offset is -3 when the
 * score is below 5 or its remainder mod 4 is 0 or 3, and -2 otherwise; score 6 gives -2 and score
 * 7 gives -3.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuColor : MonoBehaviour
{
    [SerializeField]
    private Text[] texts;

    [SerializeField]
    private SpriteRenderer[] sprites;

    void Start()
    {
        Color color = GetColor();
        SetColor(color);
    }

    private Color GetColor()
    {
        int plus = 2;

		// First levels have only a color, so set the background based on it
        if (DataManager.m_score < 5 || DataManager.m_score % 4 == 3 || DataManager.m_score % 4 == 0)
            plus = 3;

        return GameManager.Instance.gameLevels.GetColour(-plus);
    }

    private void SetColor(Color color)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = color;
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = color;
        }
    }
}
