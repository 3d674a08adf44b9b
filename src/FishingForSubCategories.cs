using UnityEngine;

/// <summary>
/// Has no behaviour yet; the component only exists so it can be attached in the scene.
/// </summary>
public class FishingForSubCategories : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
