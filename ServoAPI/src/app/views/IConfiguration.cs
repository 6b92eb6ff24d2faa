/*
 * Declares the contract a configuration front end uses for drive connections. It covers choosing
 * the drive type and product, listing drives for a connect method, and saving or loading named
 * connection and configuration settings. It also covers checking or closing the link, and setting
 * dongle latency, the timeout flag, language ID, station ID and auto-detection.
 */
using System;
using System.Collections.Generic;
using static ServoAPI.app.models.DataStructure;
using ServoAPI.app.views;

namespace ServoAPI.app.views
{
    public interface IConfiguration
    {
        void SetDriveType(Object driveType);
        List<DriveInfo> GetDriveOption(ConnectMethod connectmethod, object connectdata = null);
        void SaveConnection(string savedName);
        void SaveConfiguration(string savedName, string lang, string prodModel);
        ConfigurationOption LoadConfiguration(string savedName = null);
        List<string> GetConnectionSavedName();
        ConnectionOption LoadConnectionSetting(string savedName);
        ConnectStatus DefaultConnectionExist();
        void CloseConnection();
        bool CheckConnect(object sender = null);
        void SetLatencyTimerOfDongle(int latency);
        List<string> GetProductList();
        void SetCurrentProduct(string product);
        DriveProductInfo GetProductCode();
        ErrorCode SetTimeoutFlag(bool isTurnOn);
        void SetLanguageID(string LCID);
        void SetDriveStationID(byte stationID);
        void StartStopAutoDetection(bool isStop);
    }
}
