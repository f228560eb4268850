/*
 * Holds spawn probabilities for the generator. Update(level) sets them per level band, and each
 * boolean property draws a random value against one of them. TopMoveable, BottomMoveable and the
 * private Side also shift their own probability after every read: down after true and up after
 * false. Repeated reads therefore tend to alternate, so reads change state and their order
 * matters.
 */
using UnityEngine;

public class Settings
{
    private float spawn_bottom = 1f;
    private float spawn_top = 1f;

    private float top_moveable = 1f;
    private float bottom_moveable = 1f;

    private float side = 0.5f;

    public float maxSpeed = 2f;

    public bool SpawnBottom
    {
        get { return Random.value < spawn_bottom; }
    }

    public bool SpawnTop
    {
        get { return Random.value < spawn_top; }
    }

    public bool TopMoveable
    {
        get
        {
            // Starting at 1, a read returns true and drops the odds to 0.8. Reads keep returning
            // true with falling odds until one fails, which raises the odds by 0.2.
            bool result = Random.value < top_moveable;

            if (result)
                top_moveable -= 0.2f;
            else
                top_moveable += 0.2f;

            return result;
        }
    }

    public bool BottomMoveable
    {
        get
        {
            bool result = Random.value < bottom_moveable;

            if (result)
                bottom_moveable -= 0.2f;
            else
                bottom_moveable += 0.2f;

            return result;
        }
    }

    private bool Side
    {
        get
        {
            // Starting at 0.5, a true result drops it to 0.2 and a false one raises it to 0.8, so
            // the next pick favors the other side.
            bool result = Random.value < side;

            if (result)
                side -= 0.3f;
            else
                side += 0.3f;

            return result;
        }
    }

    public void Update(int level)
    {
        // First (0) and Second (1) tutorial levels

        if (level <= 1)
        {
            spawn_top = 0;
            spawn_bottom = 0;
            maxSpeed = 3.5f;
        }

        // Level 2 - First spike and asteroid

        else if (level > 1 && level < 5)
        {
            spawn_bottom = 1;
            bottom_moveable = 1;
        }

        // Level 5 - First only spike

        else if (level >= 5 && level < 8)
        {
            bottom_moveable = 0;
        }

        // Level 6 - First spike

        if (level == 6)
        {
            bottom_moveable = 1;
        }

        // Level 8 - First asteroid

        if (level >= 8 && level < 10)
        {
            top_moveable = 1;
            bottom_moveable = 1;
        }

        // Level 10 - Non moving, alternative from both sides

        else if (level >= 10 && level < 12)
        {
			spawn_top = 1;
            spawn_bottom = 0;
			top_moveable = 0;
			bottom_moveable = 0;
        }

        // Level 12 - First moving, alternative from both sides

        else if (level >= 12 && level < 20)
        {
            top_moveable = 1;
            bottom_moveable = 1;
        }

        // Level 20 - empty, next from one side only

        else if (level == 20)
        {
            if (Side)
            {
                spawn_top = 1;
                spawn_bottom = 0;
            }
            else
            {
                spawn_top = 0;
                spawn_bottom = 1;
            }
            top_moveable = 0;
            bottom_moveable = 0;
        }

        // Level 21 - Moving, next only from one side
		
        else if (level >= 21 && level < 30)
        {
            if (Side)
            {
                spawn_top = 1;
				spawn_bottom = 0;
            }
            else
            {
                spawn_top = 0;
                spawn_bottom = 1;
            }
            top_moveable = 1;
            bottom_moveable = 1;
        }

        // Level 30 - Semiempty from both sides
		
        else if (level >= 30 && level < 40)
        {
			// Top spawns half the time, and only one side, picked by Side, moves.
			spawn_top = 0.5f;
            spawn_bottom = 1;

            if (Side)
            {
                top_moveable = 1;
                bottom_moveable = 0;
            }
            else
            {
                top_moveable = 0;
                bottom_moveable = 1;
            }
        }

        // Level 40 - Normal, next from both sides    

        else if (level >= 40)
        {
            spawn_top = 1;
            spawn_bottom = 1;
            top_moveable = 0.8f;
            bottom_moveable = 0.8f;
        }

        // Level 50 - Faster

        if (level == 50)
        {
            maxSpeed = 5;
        }


        // Next block from one side only

        if (level > 40 && level % 5 == 0)
        {
            if (Side)
            {
                spawn_top = 1;
                spawn_bottom = 0;
            }
            else
            {
                spawn_top = 0;
                spawn_bottom = 1;
            }
        }
    }
}
