/*
 * Lets UI controls steer the reading position of an adventure scene. setNum shifts the shared
 * index in avgDataModel.controlData by an offset, clamps it and calls OnCutNext, setNext forwards
 * to OnNext, and clearLog empties the read log held in GameDatas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CoreSystem.AdvSystem
{
    public class PlayerSettingXml : MonoBehaviour
    {
        [SerializeField]
        string m_filename = string.Empty;
        [SerializeField]
        string m_jumplabel = string.Empty;
        [SerializeField]
        int m_indexNum = 0;

        public int viewIndexNum;
        public int viewIndexMax;
        public int viewIndexLine;

        AdventureDataModel avgDataModel;

        int m_setIndexNum = -1;
        public bool stopSnap;
        public AdvMode advmode;
        // Use this for initialization
        void Awake()
        {
        }

        // Use this for initialization
        void Start ()
        {
	    }
	
	    // Update is called once per frame
	    void Update () {
                   
		}

        /// <summary>
        /// Keeps the new index within 0..indexMax-1. For example, indexNum 5, n 10 and indexMax 8
        /// give 7, and n -9 gives 0. When indexMax is 0, the upper clamp yields -1 and the lower
        /// clamp lifts it to 0.
        /// </summary>
        public void setNum(int n)
        {
            int index = avgDataModel.controlData.indexNum + n;
            if (index>(avgDataModel.controlData.indexMax - 1))
            {
                index = avgDataModel.controlData.indexMax - 1;
            }
            if (index < 0)
            {
                index = 0;
            }
            avgDataModel.controlData.indexNum = index;
            avgDataModel.OnCutNext();
        }

        public void setNext()
        {
            avgDataModel.OnNext();
        }

        public void clearLog()
        {
            GameDatas.Instance.systemData.advDataControl.ClearReadLog();
        }

    }
}
