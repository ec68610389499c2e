using System.Collections.Generic;
using EvroRo;
using UnityEngine;

/// <summary>
/// The lesson being studied, its word queues and the study state, and the app's sounds.
/// </summary>
public class EkLessonManager : MonoBehaviour
{
    private static EkLessonManager instance;
    private AudioSource audioSource;

    public List<ek_users> usersLeaderboarList = new List<ek_users>();
    public List<ek_user_activity> userActivityLeaderboardList = new List<ek_user_activity>();

    public static EkLessonManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("EkLessonManager").AddComponent<EkLessonManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays one of the app's sounds by name.
    /// </summary>
    public void playAudio(string name)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }
}
