/// <summary>
/// Transaction outcomes; Failed is 0, so an unset field reads as Failed.
/// </summary>
public enum LLTransactionState
{
	Failed,
	Purchased,
	RePurchased,
	Restored
}
