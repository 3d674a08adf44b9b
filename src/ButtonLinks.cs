using UnityEngine;
using System.Runtime.InteropServices;
public class ButtonLinks : MonoBehaviour
{
    /// <summary>
    /// The entry point must match a function exported by the page's JavaScript plugin; the method
    /// is declared here but never called.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "OpenWelnoFen")]
    private static extern void OpenWelnoFen();
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Public so a UI Button OnClick can bind to it.
    /// </summary>
    public void ClickOpenWelnoFen()
    {
        Application.OpenURL("https://portfolio.example");
    }
}
