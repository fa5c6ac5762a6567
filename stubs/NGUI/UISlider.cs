// Replaces NGUI (the Unity UI library, no registry serves it): UISlider, a progress bar the user
// can drag (set its value directly here).
public class UISlider : UIProgressBar
{
}
