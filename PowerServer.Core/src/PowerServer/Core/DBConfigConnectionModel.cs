/*
 * Holds one environment's connection and transaction lists, both empty after construction. Clone
 * builds new lists from each element's own Clone, so adding to or removing from a copy's lists
 * leaves the original's lists untouched.
 */
namespace PowerServer.Core;

/// <summary>
/// è¿æ¥æ¨¡å‹
/// </summary>
public class DBConfigConnectionModel: ICloneable<DBConfigConnectionModel>
{
	private List<ConnectionModel> _Connections;

	private List<TransactionModel> _Transactions;

	public DBConfigConnectionModel()
	{
		Connections = new List<ConnectionModel>();
		Transactions = new List<TransactionModel>();
	}

	/// <summary>
	/// è¿æ¥çš„åˆ—è¡¨
	/// </summary>
	public List<ConnectionModel> Connections { get => _Connections; set => _Connections = value; }

	/// <summary>
	/// äº‹åŠ¡çš„åˆ—è¡?
	/// </summary>
	public List<TransactionModel> Transactions { get => _Transactions; set => _Transactions = value; }

	public DBConfigConnectionModel Clone()
	{
		return new DBConfigConnectionModel
		{
			Connections = Connections.Select(m => m.Clone()).ToList(),
			Transactions = Transactions.Select(m => m.Clone()).ToList(),
		};
	}
}
