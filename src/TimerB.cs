/*
 * Counts whole seconds of play at normal time scale into s and shows them as minutes:seconds in
 * the attached Text.
 */
using UnityEngine.UI;
using UnityEngine;

public class TimerB : MonoBehaviour
{
    private Text txt;
    private float t;
    public int s;
    
    private void Awake()
    {
        txt = GetComponent<Text>();
    }
    
    void Update()
    {
        if (Time.timeScale == 1)
        {
            t += Time.deltaTime;

            if (t > 1)
            {
                // Subtracting keeps the leftover fraction for the next second.
                t -= 1;
                s += 1;
                // Pads single-digit seconds, so 65 shows 1:05.
                if (s % 60 < 10) { txt.text = s / 60 + ":0" + s % 60; }
                else { txt.text = s / 60 + ":" + s % 60; }
            }
        }
    }
}
