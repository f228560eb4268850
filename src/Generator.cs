using UnityEngine;

/// <summary>
/// Builds the levels one floor at a time, two units apart, under one root tagged "Level". Each
/// level gets the obstacles Settings picks for it and a palette colour shared by four levels.
/// </summary>
public class Generator
{
    private GameManager.Prefabs prefabs;
    private Color[] colourPalette;
    private Settings settings = new Settings();
    private GameObject root;

    /// <summary>
    /// Number of the next level to be generated.
    /// </summary>
    private int nextLevel = 0;

    private const float FLOOR_HEIGHT = 2f, CEILING = 1.55f;

    public Generator(GameManager.Prefabs prefabs, Color[] colourPalette)
    {
        this.prefabs = prefabs;
        this.colourPalette = colourPalette;
        root = new GameObject("Levels");
        root.tag = "Level";
    }

    public void GenerateLevels(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GenerateNextLevel();
        }
    }

    public void GenerateNextLevel()
    {
        int n = nextLevel++;
        settings.Update(n);

        GameObject level = CommonApp.CreateObject(root, prefabs.level);
        level.name = n.ToString();
        level.transform.localPosition = new Vector3(0, n * FLOOR_HEIGHT, 0);

        if (settings.SpawnBottom)
        {
            PlaceObstacle(level, settings.BottomMoveable ? prefabs.rock : prefabs.spike, 0, false);
        }

        if (settings.SpawnTop)
        {
            bool moveable = settings.TopMoveable;
            // A spike under the ceiling hangs upside down.
            PlaceObstacle(level, moveable ? prefabs.wasp : prefabs.spike, CEILING, !moveable);
        }

        // A new colour starts at level 0, then at levels 5, 9, 13 and so on.
        if (n == 0 || ColourIndex(n) != ColourIndex(n - 1))
        {
            GameObject background = CommonApp.CreateObject(root, prefabs.background);
            background.transform.localPosition = new Vector3(0, n * FLOOR_HEIGHT, 0);
            background.GetComponent<SpriteRenderer>().color = colourPalette[ColourIndex(n) % colourPalette.Length];
        }
    }

    /// <summary>
    /// The palette entry offset places from the colour of the next level to be generated, wrapping
    /// round the palette both ways.
    /// </summary>
    public Color GetColour(int offset)
    {
        int length = colourPalette.Length;
        return colourPalette[((ColourIndex(nextLevel) + offset) % length + length) % length];
    }

    /// <summary>
    /// The first five levels share the first colour, then every four levels take the next one.
    /// </summary>
    private int ColourIndex(int level)
    {
        return Mathf.Max(0, level - 1) / 4;
    }

    private void PlaceObstacle(GameObject level, GameObject prefab, float height, bool upsideDown)
    {
        GameObject obstacle = CommonApp.CreateObject(level, prefab);
        obstacle.transform.localPosition = new Vector3(Random.Range(-1.9f, 1.9f), height, 0);
        if (upsideDown)
        {
            obstacle.transform.rotation = Quaternion.Euler(0, 0, 180);
        }

        // Set before the obstacle's Start, which reads it.
        Moveable moveable = obstacle.GetComponent<Moveable>();
        if (moveable != null)
        {
            moveable.m_speed = Random.Range(0, settings.maxSpeed);
        }
    }
}
