/*
 * Base for clickable objects that carry an integer Result and a selected flag. Select and Unselect
 * set the flag and show or hide the assigned overlay to match, so the overlay must be assigned in
 * the inspector.
 */
using UnityEngine;

public abstract class AbstractClickableTarget : MonoBehaviour
{
    [SerializeField]
    private GameObject overlay;

    private bool _isSelected = false;

    public virtual int Result { get; set; }

    public virtual bool IsSelected
    {
        get => _isSelected;
        private set => _isSelected = value;
    }

    public virtual bool CanClick { get; set; } = true;

    public virtual void Select()
    {
        _isSelected = true;
        overlay.SetActive(true);
    }

    public virtual void Unselect()
    {
        _isSelected = false;
        overlay.SetActive(false);
    }
}
