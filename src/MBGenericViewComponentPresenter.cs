using UnityEngine;

/// <summary>
/// Presents a model on the view component of the same object. GoWith sets the model, binds and
/// goes; the presenter unbinds when destroyed.
/// </summary>
public class MBGenericViewComponentPresenter<TModel, TView> : MonoBehaviour where TModel : Model where TView : MBView
{
	public TModel Model { get; private set; }

	public TView View
	{
		get { return GetComponent<TView>(); }
	}

	public void GoWith(TModel model)
	{
		Model = model;
		Bind();
		Go();
	}

	public virtual void Bind()
	{
	}

	public virtual void Go()
	{
	}

	public virtual void Unbind()
	{
	}

	void OnDestroy()
	{
		Unbind();
	}
}
