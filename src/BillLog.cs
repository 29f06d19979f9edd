/*
 * Records a completed purchase (product id and price); with no billing log service here, in the log.
 */
public class BillLog
{
	public static void SendLog(string productID, int price)
	{
		Util.DebugLog("BillLog - " + productID + " : " + price);
	}
}
