using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{

    private float timer;
    public float time = 0.5f;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Counts scaled time, so the lifetime stretches while the game is slowed or paused via
        // timeScale.
        timer += Time.deltaTime;
        if (timer >= time)
            Destroy(this.gameObject);
    }
}
