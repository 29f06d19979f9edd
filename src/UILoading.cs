/*
 * Runs the loading screen. Downloaded loading images are shown in rotation when any exist;
 * otherwise a random A-grade artifact is shown in an item slot. Awake starts a coroutine that
 * waits for GameInfo to load and then builds that artifact pool. The static DataDownload coroutine
 * fills GameInfo.m_LoadingData with images for later screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILoading : MonoBehaviour
{
    public GameObject m_InfoObj;
    public GameObject m_OnlyLoadingObj;
    public UISlot m_Slot = null;
    private bool m_bDataReady;

    public GameObject m_ItemInfoObj;
    public GameObject m_WepImageObj;
    public UITexture m_LoadingTexture;
    public UILabel m_LoadingComment;

    /// <summary>
    /// Holds only A-grade artifacts with a nonzero gatchaRate; it is filled once by GetData.
    /// </summary>
    private List<GameInfo.ItemInfo> m_List = new List<GameInfo.ItemInfo>();

    void Awake()
    {
        StartCoroutine(GetData());
    }

    void Update()
    {

    }

    void OnEnable()
    {
        
    }

    public void StartLoadingTexture(bool _bVisible)
    {
        if (_bVisible)
        {
            List<GameInfo.LoadingDataDown> _Failed = GameInfo.m_LoadingData.FindAll(x => x.texture == null);
            // Images are used only when at least one download produced a texture. Otherwise the
            // item slot appears, and only once GetData has finished.
            if(GameInfo.m_LoadingData.Count > 0 && _Failed.Count < GameInfo.m_LoadingData.Count)
            {
                m_WepImageObj.SetActive(true);
                DrawTexture();
            }
            else
            {
                m_ItemInfoObj.SetActive(true);
                if (m_bDataReady)
                {
                    m_Slot.gameObject.SetActive(true);
                    m_Slot.Set(m_List[Random.Range(0, m_List.Count)]);
                }
                else
                {
                    m_Slot.gameObject.SetActive(false);
                }
            }            
        }
    }

    void OnDisable()
    {
        m_LoadingComment.text = string.Empty;
        m_ItemInfoObj.SetActive(false);
        m_WepImageObj.SetActive(false);
    }

    private IEnumerator GetData()
    {
        // 로드 완료될 때 까지 대기
        while (!GameInfo.IsLoaded)
        {
            // Polls once per fixed update until the game tables are loaded, since reading
            // m_ItemTable before that is not possible.
            yield return new WaitForFixedUpdate();
        }

        foreach( string index in GameInfo.m_ArtifactList )
        {
            if(GameInfo.m_ItemTable[index].grade == "A" && GameInfo.m_ItemTable[index].gatchaRate != 0)
            {
                m_List.Add(GameInfo.m_ItemTable[index]);
            }
        }

        m_bDataReady = true;
    }

    public static IEnumerator DataDownload(CustomNetwork.LoadIngImage _loadingData)
    {
        // An empty URL adds nothing. A finished request is added with use false so DrawTexture can
        // pick it.
        if (!string.IsNullOrEmpty(_loadingData.u))
        {
            WWW wwwTex = new WWW(_loadingData.u);
            yield return wwwTex;
            GameInfo.LoadingDataDown _data = new GameInfo.LoadingDataDown();
            _data.id = _loadingData.i;
            _data.texture = wwwTex.texture;
            _data.comment = _loadingData.c;
            _data.use = false;
            GameInfo.m_LoadingData.Add(_data);           
        }        
	}

    void DrawTexture()
    {
        int _LoadingIndex = 0;
        // Picks randomly among textured entries not yet shown. When all have been shown, every use
        // flag is reset, so each image appears once before any repeats.
        List<GameInfo.LoadingDataDown> _OrderList = GameInfo.m_LoadingData.FindAll(x => x.use == false && x.texture != null);
        if (_OrderList.Count > 0)
        {
            _LoadingIndex = _OrderList[Random.Range(0, _OrderList.Count)].id;
        }
        else
        {
            foreach (GameInfo.LoadingDataDown d in GameInfo.m_LoadingData)
            {
                d.use = false;
            }

            _OrderList = GameInfo.m_LoadingData.FindAll(x => x.use == false && x.texture != null);
            _LoadingIndex = _OrderList[Random.Range(0, _OrderList.Count)].id;
        }

        // Marks the chosen entry as shown, then shows its texture and its localized comment.
        GameInfo.m_LoadingData.Find(x => x.id == _LoadingIndex).use = true;
        m_LoadingTexture.mainTexture = GameInfo.m_LoadingData.Find(x => x.id == _LoadingIndex).texture;
        m_LoadingComment.text = Locale.Get(GameInfo.m_LoadingData.Find(x => x.id == _LoadingIndex).comment);
    }
}
