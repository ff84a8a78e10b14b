/*
 * Puts the current house ad on screen and sends the player to its address on a tap. OnCreate
 * builds the view from the AdUI prefab and wires both click handlers. It must run before OnOpen,
 * which uses the texture it finds. Each open loads the image of whatever ad the data module holds
 * and updates that module's daily show state. Handlers look the data module up by name on every
 * call instead of keeping it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// The downloaded house ad: its image, a click on it opens the ad's market address, and a close button.
/// Every open counts one show for today and stores the show time.
/// </summary>
public class AdvertisementViewModule : ViewModule, Module, EventObserver
{
    private GameObject m_gameObject;
    private UITexture m_adTexture;
    private GameObject m_closeButton;
    /// <summary>
    /// Width and height handed to LoadTexture for the ad image, 640 by 960.
    /// </summary>
    private int m_textureWidth = 640;
    private int m_textureHeight = 960;

    private AdvertisementDataModule GetAdvertisementDataModule
    {
        get
        {
            return DataModuleManager.GetSingleton().GetDataModule<AdvertisementDataModule>(DataNames.ADVERTISEMENT);
        }
    }

    public GameObject OnCreate()
    {
        m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/AdUI"));
        // The prefab must contain children named "AdTexture" and "CloseButton"; a missing name
        // makes the dictionary indexer throw KeyNotFoundException.
        Dictionary<String, GameObject> collections = ViewTools.collectAllGameObjects(m_gameObject);
        m_adTexture = collections["AdTexture"].GetComponent<UITexture>();
        m_closeButton = collections["CloseButton"];
        UIEventListener.Get(m_adTexture.gameObject).onClick = OnClickAdTexture;
        UIEventListener.Get(m_closeButton).onClick = OnClickCloseButton;
        return m_gameObject;
    }

    public string GetName()
    {
        return ViewNames.ADVERTISEMENT;
    }

    public void OnOpen()
    {
        AdvertisementDataModule advertisementDataModule = GetAdvertisementDataModule;
        // The texture is loaded again on every open, so a later ad replaces the previous image.
        m_adTexture.mainTexture = AdvertisementController.Builder().LoadTexture(advertisementDataModule.NowAdvertisementData.m_pn, m_textureWidth, m_textureHeight);
        advertisementDataModule.TodayShowCount++;
        advertisementDataModule.RefreshTodayLastShowTime();
    }

    public void OnClose()
    {
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
    }

    public void HandleEvent(EventObject eventObject)
    {
    }

    private void OnClickAdTexture(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        // The address is read at click time, so it matches whichever ad the data module holds
        // then.
        Application.OpenURL(GetAdvertisementDataModule.NowAdvertisementData.m_mu);
    }

    private void OnClickCloseButton(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        ViewModuleManager.GetSingleton().CloseView(ViewNames.ADVERTISEMENT);
    }
}
