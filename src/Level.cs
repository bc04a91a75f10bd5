/*
 * Persists settings, career progress and the current truck's state in Unity PlayerPrefs, one key
 * per value; most getters pass a default that is returned when the key is absent. Every member is
 * static, so callers use the class without an instance. PlayerPrefs keeps writes in memory until
 * PlayerPrefs.Save or application quit flushes them to disk. NewGame resets only part of these
 * keys. The plain static fields are never saved and last only while the app runs.
 */
using UnityEngine;

public class Level : MonoBehaviour {

		/// <summary>
		/// Like the other plain static fields in this class, this lives only in memory; it survives
		/// scene loads but not a restart.
		/// </summary>
		public static bool savegame;

		public static int loadGame = 0;

		public static bool spawnpoint;

		public static int entrypoint;

		public static int currentLevel;

		/// <summary>
		/// Each Get/Set pair shares one literal key; renaming the key in only one of them makes the
		/// getter fall back to its default.
		/// </summary>
		public static int GetSpeed(){
        return PlayerPrefs.GetInt("speed",0);
    }

    public static void SetSpeed(int b){
        PlayerPrefs.SetInt("speed",b);
    }
   
   public static int GetDrivingMode(){
        return PlayerPrefs.GetInt("drivingmode",0);
    }

    public static void SetDrivingMode(int b){
        PlayerPrefs.SetInt("drivingmode",b);
    }

    public static float GetSensitivity(){
        return PlayerPrefs.GetFloat("sensitivity",1);
    }

    public static void SetSensitivity(float b){
        PlayerPrefs.SetFloat("sensitivity",b);
    }

    public static float GetDistance(){
        return PlayerPrefs.GetFloat("distance",0);
    }

    public static void SetDistance(float t){
        PlayerPrefs.SetFloat("distance",t);
    }

    public static int GetTimesPlayed(){
        return PlayerPrefs.GetInt("timesplayed",0);
    }

    public static void SetTimesPlayed(int t){
        PlayerPrefs.SetInt("timesplayed",t);
    }

    public static int GetPremiumAds(){
        return PlayerPrefs.GetInt("premiumads",0);
    }

    public static void SetPremiumAds(int t){
        PlayerPrefs.SetInt("premiumads",t);
    }

    public static int GetJobsDone(){
        return PlayerPrefs.GetInt("jobsdone",0);
    }

    public static void SetJobsDone(int t){
        PlayerPrefs.SetInt("jobsdone",t);
    }
    
    /// <summary>
    /// There is one key per truck index: t = 3 reads "truckowned3", so each truck's ownership is
    /// stored separately and an unsaved index reads 0.
    /// </summary>
    public static int GetTruckOwned(int t){
		return PlayerPrefs.GetInt("truckowned"+t,0);
    }

    public static void SetTruckOwned(int t, int i){
        PlayerPrefs.SetInt("truckowned"+t,i);
    }
    
    public static int GetFirstTime(){
		return PlayerPrefs.GetInt("firsttime",0);
    }
    
    public static void SetFirstTime(int t){
        PlayerPrefs.SetInt("firsttime",t);
    }
    
	/// <summary>
	/// Each axis is its own key with default 0, so a position that was never saved comes back as
	/// the origin.
	/// </summary>
	public static Vector3 GetTruckCoords(){

        return new Vector3(PlayerPrefs.GetFloat("truck_x",0),PlayerPrefs.GetFloat("truck_y",0),PlayerPrefs.GetFloat("truck_z",0));

    }

    /// <summary>
    /// Writes three separate keys, which GetTruckCoords reads back independently.
    /// </summary>
    public static void SetTruckCoords(float x, float y, float z){

        PlayerPrefs.SetFloat("truck_x",x);
        PlayerPrefs.SetFloat("truck_y",y);
        PlayerPrefs.SetFloat("truck_z",z);

    }

    /// <summary>
    /// No default is passed, so PlayerPrefs returns 0 for each component whose key is absent;
    /// SetTruckRot writes all four keys together.
    /// </summary>
    public static Quaternion GetTruckRot(){

        return new Quaternion(PlayerPrefs.GetFloat("rot_x"),PlayerPrefs.GetFloat("rot_y"),PlayerPrefs.GetFloat("rot_z"),PlayerPrefs.GetFloat("rot_w"));

    }

    public static void SetTruckRot(float x, float y, float z, float w){

        PlayerPrefs.SetFloat("rot_x",x);
        PlayerPrefs.SetFloat("rot_y",y);
        PlayerPrefs.SetFloat("rot_z",z);
        PlayerPrefs.SetFloat("rot_w",w);

    }

    /// <summary>
    /// The default here is 1, unlike most integer keys, which default to 0.
    /// </summary>
    public static int GetMap(){
        return PlayerPrefs.GetInt("map",1);
    }

    public static void SetMap(int t){
        PlayerPrefs.SetInt("map",t);
    }

    public static int GetTruck(){
        return PlayerPrefs.GetInt("truck",0);
    }

    public static void SetTruck(int t){
        PlayerPrefs.SetInt("truck",t);
    }

    public static int GetMoney(){
        return PlayerPrefs.GetInt("money",0);
    }

    public static void SetMoney(int t){
        PlayerPrefs.SetInt("money",t);
    }

    public static int GetXp(){
        return PlayerPrefs.GetInt("xp",0);
    }

    public static void SetXp(int t){
        PlayerPrefs.SetInt("xp",t);
    }

    /// <summary>
    /// The absent-key default is 1, while NewGame writes 0, so a fresh install and a reset save
    /// read different values.
    /// </summary>
    public static int GetDestCity(){
        return PlayerPrefs.GetInt("destcity",1);
    }
    
    /// <summary>
    /// In-memory only, like the static fields at the top.
    /// </summary>
    public static int loadingmap;

    public static void SetDestCity(int t){
        PlayerPrefs.SetInt("destcity",t);
    }

    public static int GetDestDock(){
        return PlayerPrefs.GetInt("destdock",0);
    }

    public static void SetDestDock(int t){
        PlayerPrefs.SetInt("destdock",t);
    }

    /// <summary>
    /// "none" is both the absent-key default and the value NewGame writes, so a never-saved trailer
    /// and a reset one read the same.
    /// </summary>
    public static string GetTrailerID(){
        return PlayerPrefs.GetString("trailerid","none");
    }

    public static void SetTrailerID(string t){
        PlayerPrefs.SetString("trailerid",t);
    }

    public static int GetJobValue(){
        return PlayerPrefs.GetInt("jobvalue",0);
    }

    public static void SetJobValue(int t){
        PlayerPrefs.SetInt("jobvalue",t);
    }

    public static int GetCancelJob(){
        return PlayerPrefs.GetInt("canceljob",0);
    }

    public static void SetCancelJob(int t){
        PlayerPrefs.SetInt("canceljob",t);
    }

    public static string GetTrailerName(){
        return PlayerPrefs.GetString("trailername","none");
    }

    public static void SetTrailerName(string t){
        PlayerPrefs.SetString("trailername",t);
    }

    /// <summary>
    /// Some float keys default to non-zero values: 12 here, and 100 for fuel and damage further
    /// down.
    /// </summary>
    public static float GetGameTime(){
        return PlayerPrefs.GetFloat("gametime",12f);
    }

    public static void SetGameTime(float t){
        PlayerPrefs.SetFloat("gametime",t);
    }

    public static int GetSkyState(){
        return PlayerPrefs.GetInt("skystate",2);
    }

    public static void SetSkyState(int t){
        PlayerPrefs.SetInt("skystate",t);
    }

    public static float GetTruckFuel(){
        return PlayerPrefs.GetFloat("truckfuel",100);
    }

    public static void SetTruckFuel(float t){
        PlayerPrefs.SetFloat("truckfuel",t);
    }

    public static float GetTruckDamage(){
        return PlayerPrefs.GetFloat("truckdamage",100);
    }

    public static void SetTruckDamage(float t){
        PlayerPrefs.SetFloat("truckdamage",t);
    }

    public static int GetTruckFatigue(){
        return PlayerPrefs.GetInt("truckfatigue",1500);
    }

    public static void SetTruckFatigue(int t){
        PlayerPrefs.SetInt("truckfatigue",t);
    }
    /// <summary>
    /// Engine, transmission and tires default to 1, and NewGame also writes 1, so a never-saved
    /// value and a reset one agree.
    /// </summary>
    public static int GetTruckEngine(){
        return PlayerPrefs.GetInt("truckengine",1);
    }

    public static void SetTruckEngine(int t){
        PlayerPrefs.SetInt("truckengine",t);
    }
    public static int GetTruckTransmission(){
        return PlayerPrefs.GetInt("trucktransmission",1);
    }

    public static void SetTruckTransmission(int t){
        PlayerPrefs.SetInt("trucktransmission",t);
    }
    public static int GetTruckTires(){
        return PlayerPrefs.GetInt("trucktires",1);
    }

    public static void SetTruckTires(int t){
        PlayerPrefs.SetInt("trucktires",t);
    }
    /// <summary>
    /// Color, bullbar and lights default to 0, matching what NewGame writes.
    /// </summary>
    public static int GetTruckColor(){
        return PlayerPrefs.GetInt("truckcolor",0);
    }

    public static void SetTruckColor(int t){
        PlayerPrefs.SetInt("truckcolor",t);
    }
    public static int GetTruckBullbar(){
        return PlayerPrefs.GetInt("truckbullbar",0);
    }

    public static void SetTruckBullbar(int t){
        PlayerPrefs.SetInt("truckbullbar",t);
    }
    public static int GetTruckLights(){
        return PlayerPrefs.GetInt("trucklights",0);
    }

    public static void SetTruckLights(int t){
        PlayerPrefs.SetInt("trucklights",t);
    }

    /// <summary>
    /// Resets only the truck choice, its parts and the job target. Money, xp, jobs done, ownership,
    /// fuel, damage, position and settings keep their stored values. Nothing here calls
    /// PlayerPrefs.Save.
    /// </summary>
    public static void NewGame(){
            SetTruck(0);
            SetTruckBullbar(0);
            SetTruckColor(0);
            SetTruckLights(0);
            SetTruckEngine(1);
            SetTruckTires(1);
            SetTruckTransmission(1);
            SetDestCity(0);
            SetDestDock(0);
            SetTrailerID("none");
    }

    /// <summary>
    /// Another in-memory static that is never saved.
    /// </summary>
    public static int showads;

}
