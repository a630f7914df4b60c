// Stand-in for the EZ GUI plug-in: controls that hold their text, colour, value, size and control
// state. Tap() stands for a touch on a button: when the control is enabled it calls methodToInvoke
// on scriptWithMethodToInvoke by name, then the value-changed delegate.
using UnityEngine;

public interface IUIObject
{
	bool controlIsEnabled { get; set; }
}

public delegate void EZValueChangedDelegate(IUIObject obj);

[RequireComponent(typeof(Renderer))]
public class SpriteRoot : MonoBehaviour
{
	public float width, height;
	public Color Color = Color.white;
	public void SetSize(float width, float height) { this.width = width; this.height = height; }
}

public class PackedSprite : SpriteRoot { }

public class SpriteText : MonoBehaviour
{
	public string Text = "";
	public Color Color = Color.white;
}

public class UIButton : SpriteRoot, IUIObject
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public string Text = "";
	private bool controlIsEnabled_ = true;
	private CONTROL_STATE state_;
	private EZValueChangedDelegate changeDelegate_;

	public CONTROL_STATE controlState { get { return state_; } }
	public bool controlIsEnabled {
		get { return controlIsEnabled_; }
		set { controlIsEnabled_ = value; state_ = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED; }
	}
	public void SetControlState(CONTROL_STATE s) { state_ = s; }
	public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate_ = del; }

	public void Tap()
	{
		if (!controlIsEnabled_ || state_ == CONTROL_STATE.DISABLED) return;
		if (scriptWithMethodToInvoke && methodToInvoke != "") Host.message(scriptWithMethodToInvoke, methodToInvoke);
		if (changeDelegate_ != null) changeDelegate_(this);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public float Value;
}
