/*
 * Moves every client in the Photon room to TableScene together. startLoadLevel clears buffered
 * RPCs in groups 0 and 1, then sends a buffered LoadLevel RPC so later joiners also load; each
 * receiver pauses network traffic during the load.
 */
using System.Collections;
using UnityEngine;

public class LevelLoader : Photon.MonoBehaviour {
    private int levelPrefix;

    private void Awake() {
        // Survives the scene change so the coroutine can finish after TableScene loads.
        DontDestroyOnLoad(this);
        this.photonView.group = 0;
    }

    public void startLoadLevel() {
        PhotonNetwork.RemoveRPCsInGroup(0);
        PhotonNetwork.RemoveRPCsInGroup(1);
        this.photonView.RPC("LoadLevel", PhotonTargets.AllBuffered, 0);
    }

    [RPC]
    private void LoadLevel(int levelPrefix) {
        this.levelPrefix = levelPrefix;
        this.StartCoroutine("LoadLevelCoroutine");
    }

    private IEnumerator LoadLevelCoroutine() {
        PhotonNetwork.SetSendingEnabled(0, false);
        // Holds incoming messages until the new scene's objects exist.
        PhotonNetwork.isMessageQueueRunning = false;
        PhotonNetwork.SetLevelPrefix(this.levelPrefix);
        Application.LoadLevel("TableScene");
        // Waiting two frames lets the scene finish loading before traffic resumes.
        yield return null;
        yield return null;
        PhotonNetwork.isMessageQueueRunning = true;
        PhotonNetwork.SetSendingEnabled(0, true);

        // Objects lacking an OnNetworkLoadedLevel handler are skipped.
        foreach(GameObject go in FindObjectsOfType(typeof(GameObject)))
        {
            go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
        }
    }
}
