/// <summary>
/// Pool hooks for creation and return, plus pop and push events.
/// </summary>
public interface IPoolCallback
{
	void OnCreateFromPool();

	void OnReturnToPool();

	void OnPop();

	void OnPush();
}
