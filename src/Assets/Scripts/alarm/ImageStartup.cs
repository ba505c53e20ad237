/*
 * Hands this scene's flash Image to the persistent AlarmFunction at start, which hides it until an
 * alarm flashes it; it only logs if no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageStartup : MonoBehaviour
{
    public Image Fimage;
    void Start()
    {
        if (AlarmFunction.Instance != null)
        {
            Debug.Log("AlarmFunction.Instance found");
            AlarmFunction.Instance.SetUIElement(Fimage);
        }

        if (AlarmFunction.Instance == null)
        {
            Debug.Log("AlarmFunction.Instance not found");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
