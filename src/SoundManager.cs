using UnityEngine;

/// <summary>
/// Sound effects. Sits on an object of each level beside its AudioSource; Se(name) plays Resources
/// Sound/name and Stop stops the source.
/// </summary>
public class SoundManager : MonoBehaviour
{
	static AudioSource source;

	void Awake ()
	{
		source = GetComponent<AudioSource> ();
	}

	public static void Se (string name)
	{
		source.PlayOneShot (Resources.Load<AudioClip> ("Sound/" + name));
	}

	public static void Stop ()
	{
		source.Stop ();
	}
}
