using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GeneratorTests
{
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		var prefab = new GameObject(name) { tag = tag };
		Host.MarkPrefab(prefab);
		return prefab;
	}

	[Fact]
	public void GeneratesLevelsWithTheirObstaclesAndColours()
	{
		var prefabs = new GameManager.Prefabs {
			level = Prefab("level", "Floor"), rock = Prefab("rock"), spike = Prefab("spike"),
			wasp = Prefab("wasp"), background = Prefab("background") };
		prefabs.rock.AddComponent<Rock>();
		prefabs.wasp.AddComponent<Wasp>();
		prefabs.background.AddComponent<SpriteRenderer>();
		Color[] palette = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };

		var generator = new Generator(prefabs, palette);
		generator.GenerateLevels(13);
		Transform[] parts = GameObject.FindGameObjectWithTag("Level").transform.Cast<Transform>().ToArray();
		Transform[] levels = parts.Where(t => t.CompareTag("Floor")).ToArray();
		Assert.Equal(Enumerable.Range(0, 13).Select(n => n.ToString()), levels.Select(t => t.name));
		Assert.All(levels, t => Assert.Equal(2f * int.Parse(t.name), t.position.y));

		string Obstacles(int n) => string.Join(",", levels[n].Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")));
		Assert.Equal("", Obstacles(0));
		Assert.Equal("", Obstacles(1));
		Assert.Equal("rock", Obstacles(2));
		Assert.Equal("spike", Obstacles(5));
		Transform ceilingSpike = levels[10].Cast<Transform>().Single();
		Assert.Equal(21.55f, ceilingSpike.position.y, 3);
		Assert.True(ceilingSpike.rotation == Quaternion.Euler(0, 0, 180));
		Assert.InRange(levels[12].Cast<Transform>().Single().GetComponent<Wasp>().m_speed, 0, 3.5f);

		// Backgrounds where a colour starts: level 0 (levels 0-4), 5 and 9, wrapping round at 13.
		var backgrounds = parts.Where(t => t.name == "background(Clone)").ToArray();
		Assert.Equal(new[] { 0f, 10f, 18f }, backgrounds.Select(t => t.position.y));
		Assert.Equal(palette, backgrounds.Select(t => t.GetComponent<SpriteRenderer>().color));
		Assert.Equal(palette[0], generator.GetColour(0));
		Assert.Equal(palette[1], generator.GetColour(-2));

		generator.GenerateNextLevel();
		Transform thirteen = GameObject.FindGameObjectWithTag("Level").transform.Cast<Transform>().Last(t => t.CompareTag("Floor"));
		Assert.Equal("13", thirteen.name);
		Assert.Equal(26f, thirteen.position.y);
	}
}
