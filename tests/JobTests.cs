/*
 * Covers trailer jobs (hitching, delivery, a restored saved job, trailer spawn names) and the
 * barrier, traffic light and traffic trailer props. Hitching and unloading are driven by sending
 * trigger messages directly and placing the truck by hand. The saved job is then read back through
 * Level.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests : GameTest
{
	/// <summary>
	/// Counts hitch objects except the one under the traffic trailer.
	/// </summary>
	static Trailer[] YardTrailers()
	{
		return Object.FindObjectsOfType(typeof(Trailer)).Cast<Trailer>().Where(t => t.name == "hitch" && t.transform.parent.name != "TrafficTrailer").ToArray();
	}

	[Fact]
	public void AYardTrailerIsHitchedDeliveredWhollyInsideThePointAndPaid()
	{
		Level.SetMoney(1000);
		Level.SetMap(7);
		Load("Gameplay");
		Trailer[] yard = YardTrailers();
		Assert.Equal(3, yard.Length);
		Trailer t = yard[0];
		// Map 7 spawns three yard trailers; the first is worth 10000 to 17999 and goes to a city
		// other than 7.
		Assert.InRange(t.money, 10000, 17999);
		Assert.Equal("Value: " + t.money, t.txtValue.text);
		Assert.Equal(Trailer.GetMapName(t.destination_city), t.txtDest.text);
		Assert.NotEqual(7, t.destination_city);

		// Hitching saves the root name up to its '(' and a cancel cost of the value plus 800; a
		// frame later the camera sits 24 behind on z.
		Car.gameObject.SendMessage("OnTriggerEnter", t.collider);
		string root = t.transform.parent.name;
		Assert.Equal(root.Substring(0, root.IndexOf('(')), Level.GetTrailerID());
		Assert.Equal((t.destination_city, t.money, t.money + 800), (Level.GetDestCity(), Level.GetJobValue(), Level.GetCancelJob()));
		Assert.Equal("Bring the trailer to " + t.txtDest.text + "!", Text("popup"));
		Assert.Null(Find(root + "/infoPanel"));
		Frames(1);
		Assert.Equal(Car.transform.position.z - 24, Find("Main Camera").transform.position.z, 2);

		// The truck 20 units from the point gets no pay; at 4 units the job pays within two frames
		// and clears, and the trailer, point and joint go.
		string point = "Unload" + t.destination_city + "_" + t.destination_dockID;
		Vector3 at = Find(point).transform.position;
		Car.transform.position = at + new Vector3(0, 0, 20);
		Frames(1);
		t.gameObject.SendMessage("OnTriggerEnter", Get<Collider>(point));
		Frames(2);
		Assert.Equal(1000, Level.GetMoney());

		Car.transform.position = at + new Vector3(0, 0, 4);
		Frames(2);
		Assert.Equal(1000 + t.money, Level.GetMoney());
		Assert.Equal(("none", 0, 0), (Level.GetTrailerID(), Level.GetJobValue(), Level.GetDestCity()));
		Assert.False(Car.trailerAttached);
		Assert.Null(Car.GetComponent<CharacterJoint>());
		Assert.Null(Find(root));
		Assert.Null(Find(point));
		Assert.Equal(at.z + 4, Level.GetTruckCoords().z, 2);
	}

	[Fact]
	public void ASavedJobComesBackHitchedWithItsDeliveryPoint()
	{
		// A saved job loads hitched, with its value and only the unload point for city 26.
		Level.SetTrailerID("trailer9");
		Level.SetDestCity(26);
		Level.SetJobValue(15000);
		Load("Gameplay");
		Assert.True(Car.trailerAttached);
		Assert.Single(YardTrailers());
		Assert.Equal(15000, Find("trailer9(Clone)/hitch").GetComponent<Trailer>().money);
		Assert.NotNull(Find("Unload26_0"));
		Assert.Null(Find("Unload7_0"));
		Assert.Equal("trailer9", Level.GetTrailerID());
	}

	[Theory]
	[InlineData("trailer3a(Clone)", "trailer3a")]
	[InlineData("trailer9(Clone)", "trailer9")]
	[InlineData("trailer_fuel(Clone)", "trailer8a")]
	public void AHitchedTrailerIsSavedUnderTheNameOfItsPrefab(string objectName, string saved)
	{
		// The (Clone) suffix is dropped, and the fuel trailer is saved as trailer8a.
		Assert.Equal(saved, Trailer.GetTrailerSpawnName(objectName));
	}

	[Fact]
	public void ThePauseStatsShowTheJob()
	{
		Level.SetTrailerName("Logs");
		Level.SetDestCity(7);
		Level.SetJobValue(12000);
		Level.SetCancelJob(12800);
		Load("Gameplay");
		Send("pause", "OnPress", true);
		Assert.Equal(("Logs", "New York", "12000$", "12800$"), (Text("trailer_name"), Text("destination"), Text("job_value"), Text("cancel_cost")));
	}

	[Fact]
	public void TheBarrierOpensForATruckClosesAfterItAndWaitsForItsTrailer()
	{
		Load("Gameplay");
		Transform arm = Find("Barrier/arm").transform;
		// The arm opens past 75 within 120 frames, stays open while the trailer remains after the
		// truck leaves, and closes below 5 after that.
		Send("Barrier", "OnTriggerEnter", Car.collider);
		Frames(120);
		Assert.True(arm.localEulerAngles.x > 75);

		Send("Barrier", "OnTriggerEnter", Find("TrafficTrailer").GetComponent<Collider>());
		Send("Barrier", "OnTriggerExit", Car.collider);
		Frames(120);
		Assert.True(arm.localEulerAngles.x > 75);

		Send("Barrier", "OnTriggerExit", Find("TrafficTrailer").GetComponent<Collider>());
		Frames(120);
		Assert.True(arm.localEulerAngles.x < 5);

		// A car that leaves while the arm is still rising closes it all the same.
		Send("Barrier", "OnTriggerEnter", Get<Collider>("Traffic"));
		Frames(5);
		Send("Barrier", "OnTriggerExit", Get<Collider>("Traffic"));
		Frames(200);
		Assert.True(arm.localEulerAngles.x < 5);
	}

	[Fact]
	public void TheTrafficLightSetsItsStopTag()
	{
		Load("Gameplay");
		// Red tags the collider semaforOn and shows only the red lamp; green does the reverse.
		Send("Semafor", "SetRed");
		Assert.Equal("semaforOn", Get<Collider>("Semafor").tag);
		Assert.True(Find("Semafor/red1") != null && Find("Semafor/green1") == null);
		Send("Semafor", "SetGreen");
		Assert.Equal("semaforOff", Get<Collider>("Semafor").tag);
		Assert.True(Find("Semafor/red1") == null && Find("Semafor/green1") != null);
	}

	[Fact]
	public void ATrafficTrailerFoldsItsFeetAndDropsItsPanelAndShadow()
	{
		Load("Gameplay");
		// A traffic hitch folds the feet to 75 and removes the panel and shadow, but saves no job.
		Send("TrafficTrailer/hitch", "TrafficAttach");
		Assert.Equal(75f, Find("TrafficTrailer/feet").transform.eulerAngles.x, 2);
		Assert.Null(Find("TrafficTrailer/infoPanel"));
		Assert.Null(Find("TrafficTrailer/shadow"));
		Assert.Equal("none", Level.GetTrailerID());
	}
}
