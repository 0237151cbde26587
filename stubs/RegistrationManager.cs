// Stands in for the registration service: the code check against the store's licence server and the
// in-game purchase by card. The licence server's stand-in refuses every code and the purchase's
// stand-in answers unpaid, so the game stays unregistered. Nothing here grants a registration.
public static class RegistrationManager
{
	// Set only by a granted licence or a paid purchase; neither stand-in grants one.
#pragma warning disable CS0649
	static bool registered;
#pragma warning restore CS0649

	/// <summary>Purchases asked for so far; each was answered unpaid.</summary>
	public static int purchaseRequests { get; private set; }

	public static void Load()
	{
	}

	public static bool IsRegisteredA() => registered;

	public static bool IsRegisteredB() => registered;

	/// <summary>Hands the name and code to the licence server, which refuses them.</summary>
	public static void EnterCode(string name, string code)
	{
	}

	/// <summary>Starts the in-game purchase, which answers unpaid.</summary>
	public static void RegisterNow()
	{
		purchaseRequests++;
	}
}
