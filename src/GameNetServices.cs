/*
 * Tracks achievement progress from player and wasp events and unlocks achievements through the
 * networking singletons. A death runs three checks in order: a streak of low-score deaths, a
 * persistent death count, and a score sequence across deaths. Level-ups check for score 100,
 * ceiling walking counts hangs, floor walking resets them, and each wasp kill adds to a persistent
 * count. Every check stops once its achievement is unlocked. Static counters last for the process,
 * PlayerPrefs-backed ones persist across sessions, and hang counters belong to the instance.
 */
using UnityEngine;
using GameNetworking;

public class GameNetServices : MonoBehaviour
{
    private static int m_primes = 0;
    private static int m_kills = 0;
    /// <summary>
    /// Backed by PlayerPrefs, so every read and write goes to stored preferences and the count
    /// persists between sessions.
    /// </summary>
    private int m_persistentKills {
        get { return PlayerPrefs.GetInt("spyderKills", 0); }
        set { PlayerPrefs.SetInt("spyderKills", value); }
    }
    private int m_waspKills {
        get { return PlayerPrefs.GetInt("waspKills", 0); }
        set { PlayerPrefs.SetInt("waspKills", value); }
    }

    private int m_hangs = 0;
    private float m_hangTime = 0;

    private void OnEnable()
    {
        PlayerControl.OnPlayerDied += SpyderKilled;
        PlayerControl.OnLevelUP += Achv3Test;
        PlayerControl.OnWalkTop += Achv2Test;
        PlayerControl.OnWalk += ResetHang;
        Wasp.OnWaspKill += Achv6Test;
    }

    private void OnDisable()
    {
        PlayerControl.OnPlayerDied -= SpyderKilled;
        PlayerControl.OnLevelUP -= Achv3Test;
        PlayerControl.OnWalkTop -= Achv2Test;
        PlayerControl.OnWalk -= ResetHang;
        Wasp.OnWaspKill -= Achv6Test;
    }

    private void SpyderKilled()
    {
        Achv1Test();
        Achv4Test();
        Achv5Test();
    }

    private void ResetHang()
    {
        m_hangs = 0;
    }

    private void Achv1Test()
    {
        if (!Achievement.Instance.GetAchievementUnlocked(
                GameNetworkingBehaviour.Instance.GetAchievementId(0)))
        {
            // Any death with a score above 10 restarts the streak. The unlock happens only on the
            // tenth consecutive death at 10 or below, since the check is for exactly 10.
            if (DataManager.m_score > 10)
                m_kills = 0;
            else
                m_kills++;
            if (m_kills == 10)
                Achievement.Instance.Unlock(
                        GameNetworkingBehaviour.Instance.GetAchievementId(0));
        }
    }

    private void Achv2Test()
    {
        if (!Achievement.Instance.GetAchievementUnlocked(
                GameNetworkingBehaviour.Instance.GetAchievementId(1)))
        {
            // Raised on every ceiling frame: only one more than 0.1 s after the last counts, as a
            // new touch. Staying on the ceiling keeps the streak; walking on a floor resets it.
            if (Time.time - m_hangTime > 0.1f)
                m_hangs++;
            m_hangTime = Time.time;

            if (m_hangs == 25)
                Achievement.Instance.Unlock(
                        GameNetworkingBehaviour.Instance.GetAchievementId(1));
        }
    }

    private void Achv3Test()
    {
        if (!Achievement.Instance.GetAchievementUnlocked(
                GameNetworkingBehaviour.Instance.GetAchievementId(2)))
        {
            if (DataManager.m_score == 100)
            {
                Achievement.Instance.Unlock(
                        GameNetworkingBehaviour.Instance.GetAchievementId(2));
            }
        }
    }

    private void Achv4Test()
    {
        if (!Achievement.Instance.GetAchievementUnlocked(
                GameNetworkingBehaviour.Instance.GetAchievementId(3)))
        {
            // Incremented through the PlayerPrefs property, and the equality check fires only on
            // the death that makes the count exactly 50.
            m_persistentKills++;
            if (m_persistentKills == 50)
                Achievement.Instance.Unlock(
                        GameNetworkingBehaviour.Instance.GetAchievementId(3));
        }
    }

    private void Achv5Test()
    {
        if (!Achievement.Instance.GetAchievementUnlocked(
                GameNetworkingBehaviour.Instance.GetAchievementId(4)))
        {
            // The states are checked from 2 down to 0 within one call, so a failed match can
            // restart on the same death. Deaths at 29, 37 and 53 in a row unlock; 29, 37, 29 drops
            // to 0 and then back to 1 in the same call.
            if (m_primes == 2)
            {
                if (DataManager.m_score == 53)
                    Achievement.Instance.Unlock(
                            GameNetworkingBehaviour.Instance.GetAchievementId(4));
                else
                    m_primes = 0;
            }
            if (m_primes == 1)
            {
                if (DataManager.m_score == 37)
                    m_primes = 2;
                else
                    m_primes = 0;
            }
            if (m_primes == 0 && DataManager.m_score == 29)
                m_primes = 1;
        }
    }

    private void Achv6Test()
    {
        if (!Achievement.Instance.GetAchievementUnlocked(
                GameNetworkingBehaviour.Instance.GetAchievementId(5)))
        {
            m_waspKills++;
            if (m_waspKills == 25)
                Achievement.Instance.Unlock(
                        GameNetworkingBehaviour.Instance.GetAchievementId(5));
        }
    }
}
