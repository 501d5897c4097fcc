/*
 * Toggles background music on the object's AudioSource; statusMusic says what the next switch
 * does, not what is playing now.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour
{

    public bool statusMusic;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void switchMusic()
    {
        if (statusMusic == true)
        {
            AudioSource rattle = GetComponent<AudioSource>();
            rattle.Play();
        }

        if (statusMusic == false)
        {
            AudioSource rattle = GetComponent<AudioSource>();
            rattle.Stop();
        }

        // Flipped only after both checks, so each call tests the old value: true plays and leaves
        // it false.
        statusMusic = !statusMusic;

    }

}
