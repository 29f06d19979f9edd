/*
 * Holds an RC4 stream cipher wrapped in Base64 and UTF-8 helpers, and a scene-persistent singleton
 * that owns a CustomNetwork. The singleton points the network at a versioned base URL and updates
 * it every frame.
 */
using System;
using System.Text;
using UnityEngine;

public class RC4Crypt
{
	/// <summary>
	/// One routine serves both directions, because XORing with the same keystream twice restores
	/// the input. Each key character's UTF-16 code is used as a key byte, repeating the key to fill
	/// 256 slots.
	/// </summary>
	private static byte[] EnDeCrypt(string prm_key, byte[] prm_text)
	{
		int size = 256;
		int[] box = new int[size];
		int[] keyBytes = new int[size];
		int keyLength = prm_key.Length;
		for (int i = 0; i < size; i++)
		{
			keyBytes[i] = (int)prm_key[i % keyLength];
			box[i] = i;
		}
		int swapIndex = 0;
		// Key scheduling: this permutes the 0..255 box using the repeated key.
		for (int j = 0; j < size; j++)
		{
			swapIndex = (swapIndex + box[j] + keyBytes[j]) % size;
			int temp = box[j];
			box[j] = box[swapIndex];
			box[swapIndex] = temp;
		}
		int x = 0;
		int y = 0;
		int streamByte = 0;
		byte[] result = new byte[prm_text.Length];
		// Keystream generation: each step swaps two box entries and XORs one keystream byte into
		// the text.
		for (int k = 0; k < prm_text.Length; k++)
		{
			x = (x + 1) % size;
			y = (y + box[x]) % size;
			int temp = box[x];
			box[x] = box[y];
			box[y] = temp;
			streamByte = box[(box[x] + box[y]) % size];
			result[k] = (byte)(prm_text[k] ^ (byte)streamByte);
		}
		return result;
	}

	public static string EncryptRC4(string prm_key, string prm_text)
	{
		return Convert.ToBase64String(EnDeCrypt(prm_key, Encoding.UTF8.GetBytes(prm_text)));
	}

	public static string DecryptRC4(string prm_key, string prm_text)
	{
		return Encoding.UTF8.GetString(EnDeCrypt(prm_key, Convert.FromBase64String(prm_text)));
	}
}

public class ServerManager : MonoBehaviour
{
    public static ServerManager Instance;
    public bool m_DevServer;
    private CustomNetwork network = new CustomNetwork();

    public static CustomNetwork Network
    {
        get
        {
            return ServerManager.Instance.network;
        }
    }

    private ServerManager()
    {
        this.network.SetBaseUrl(m_baseUrl);
    }

    private static int awakeCount = 0;

    public static string m_Domain = "http://gameapi.example/";

    private static string m_baseUrl = string.Format("{0}v{1}/", ServerManager.m_Domain, ServerManager.version);

    public static int version
    {
        get
        {
            // Order matters: KDDI clients get 22 only when the BajiQuan check fails.
            if (GameInfo.ClientVersion >= GameInfo.VersionBajiQuan)
            {
                return 23;
            }
            if (GameInfo.IsKDDI)
            {
                return 22;
            }
            if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
            {
                return 22;
            }
            if (GameInfo.ClientVersion >= GameInfo.VersionNewPackage)
            {
                return 21;
            }
            return 20;
        }
    }

    private void Awake()
    {
        // Only the first Awake keeps its object alive and becomes Instance, and any later copy is
        // destroyed.
        if (ServerManager.awakeCount++ == 0)
        {
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
            ServerManager.Instance = this;
            return;
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void Update()
    {
        this.network.Update();
    }
}
