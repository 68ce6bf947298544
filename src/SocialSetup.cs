/*
 * On Awake, reports each unlocked achievement to the social platform as complete.
 */
using UnityEngine;

public class SocialSetup : MonoBehaviour
{

    void Awake()
    {
        AchievementManager.SynchronizeWithSocialPlatform();
    }
}
