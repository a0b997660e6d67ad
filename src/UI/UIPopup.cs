/*
 * Popup base with a type; Show and Hide toggle the object's active state, and Close hides by
 * default and can be overridden.
 */
using UnityEngine;

namespace SolneDex.UI
{
public class UIPopup : MonoBehaviour
{
    public UIPopupNameType m_type;

    public void Show() { gameObject.SetActive(true); Debug.Log("popup " + m_type); }
    public void Hide() { gameObject.SetActive(false); }
    public virtual void OnButtonCloseClick() { Hide(); }
}
}
