using UnityEngine;
using UnityEngine.UI;


public class SetContentHeight : MonoBehaviour {
    public VerticalLayoutGroup vlg;
    public RectTransform contRect;
    public Scrollbar sBar;
    float height;
    // Start is called before the first frame update

    void Start()
    {
        // Deferred by two seconds, possibly so that layout has settled first; Set currently has an
        // empty body.
        Invoke("Set", 2f);
    }

    void Set()
    {
    }

    void Update()
    {
        
    }
}
