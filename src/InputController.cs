/*
 * Clears a UIInput whenever it gains selection, and switches it to password entry when m_Type is
 * Password.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    public enum eType
    {
        Normal = 0,
        Password
    }

    public eType m_Type;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
    }

    void OnSelect(bool isSelected)
    {
        if (isSelected)
        {
            UIInput input = GetComponent<UIInput>();

            // Text is wiped on every selection, not only the first one.
            input.text = string.Empty;
            
            if (m_Type == eType.Password)
            {
                // Nothing here switches the input type back once it is Password.
                input.inputType = UIInput.InputType.Password;
            }
        }
    }
}
