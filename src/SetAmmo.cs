/*
 * Runs the ammo model picker. It restores the saved choice, cycles through paired large and small
 * preview models, and saves the confirmed index with an analytics event. models and smallModels
 * are parallel arrays indexed by curModel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class SetAmmo : MonoBehaviour {
    [SerializeField]
    GameObject[] models;
    int curModel;
    public GameObject smallCannon;
    public GameObject[] smallModels;
    public void OnEnableThis()
    {
        if (PlayerPrefs.HasKey("currentModel"))
        {
            // Without a saved index, curModel keeps its previous value, 0 at first. Both branches
            // schedule the same activation.
            curModel = PlayerPrefs.GetInt("currentModel");
            // Activation is delayed by 0.25 s rather than done immediately.
            Invoke("ActivateModel", 0.25f);
        }else
            Invoke("ActivateModel", 0.25f);
        if (!PlayerPrefs.HasKey("ammoShown")){
            PlayerPrefs.SetInt("ammoShown", 1);
        }

    }
    void ActivateModel()
    {
        smallCannon.SetActive(true);
        models[curModel].SetActive(true);
        smallModels[curModel].SetActive(true);
    }
    public void Next()
    {
        smallModels[curModel].SetActive(false);
        models[curModel].SetActive(false);
        // The index wraps around. With 4 models, Next from 3 goes to 0.
        if (curModel == models.Length - 1)
        {
            curModel = 0;
        }else
            curModel++;
        smallModels[curModel].SetActive(true);
        models[curModel].SetActive(true);
    }
    public void Prev()
    {
        smallModels[curModel].SetActive(false);
        models[curModel].SetActive(false);
        // With 4 models, Prev from 0 goes to 3.
        if (curModel == 0)
        {
            curModel = models.Length - 1;
        }
        else
            curModel--;
        smallModels[curModel].SetActive(true);
        models[curModel].SetActive(true);
    }
    public void SetOK()
    {
        // The choice is saved before the previews are hidden, so the next OnEnableThis reopens on
        // this model.
        PlayerPrefs.SetInt("currentModel", curModel);
        smallCannon.SetActive(false);
        models[curModel].SetActive(false);
        smallModels[curModel].SetActive(false);
        Analytics.CustomEvent("AmmoSelected", new Dictionary<string, object> { { "type", curModel } });
    }
    
}
