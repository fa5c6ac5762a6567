// Replaces NGUI (the Unity UI library, no registry serves it): UIScrollBar, a slider whose value
// is the scroll position of a scroll view.
public class UIScrollBar : UISlider
{
}
