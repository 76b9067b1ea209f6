using System;
using System.Collections.Generic;
using Lorrorio.MiniJSON;
using Xunit;

[Collection("engine")]
public class CoreTypesTests
{
	public CoreTypesTests()
	{
		TestEnv.Start();
	}

	[Fact]
	public void JsonGivesWholeNumbersAsLongAndOthersAsDouble()
	{
		// 9000000000 is past the range of int, yet it still comes back as a long, and 2.0 is a
		// double only because of its decimal point.
		Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize("{\"n\": 3, \"big\": 9000000000, \"x\": 1.5, \"e\": 2.0, \"l\": [1, \"a\", true, null]}");

		Assert.IsType<long>(data["n"]);
		Assert.Equal(9000000000L, data["big"]);
		Assert.Equal(1.5, Assert.IsType<double>(data["x"]));
		Assert.IsType<double>(data["e"]);
		Assert.Equal(new List<object> { 1L, "a", true, null }, data["l"]);
	}

	[Fact]
	public void JsonRoundTripsDictionariesListsAndEnums()
	{
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{ "name", "Ferris \"wheel\" é" },
			{ "rows", 4 },
			{ "scale", 0.25f },
			{ "type", DayOfWeek.Tuesday },
			{ "tiles", new List<object> { 1L, 2.5, false } },
			{ "none", null },
		};

		Dictionary<string, object> back = (Dictionary<string, object>)Json.Deserialize(Json.Serialize(data));

		Assert.Equal("Ferris \"wheel\" é", back["name"]);
		Assert.Equal(4L, back["rows"]);
		// The float 0.25 returns as a double and compares equal because 0.25 is exact in binary;
		// Tuesday is written as its enum number, so it is read back as 2L.
		Assert.Equal(0.25, back["scale"]);
		Assert.Equal(2L, back["type"]);
		Assert.Equal(new List<object> { 1L, 2.5, false }, back["tiles"]);
		Assert.Null(back["none"]);
		Assert.Equal(Json.Serialize(data), Json.Serialize(back));
	}

	[Fact]
	public void MessengerCallsTypedListenersAndNamesTheMessageOnWrongTypes()
	{
		string got = null;
		Action<string> listener = value => got = value;
		Messenger.AddListener("CoreTypesTest", listener);

		Messenger.Broadcast("CoreTypesTest", "item1");
		Assert.Equal("item1", got);

		// The first AddListener ties this message to string listeners, so an int payload and a
		// parameterless listener both throw.
		InvalidOperationException wrongBroadcast = Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("CoreTypesTest", 5));
		Assert.Contains("CoreTypesTest", wrongBroadcast.Message);
		InvalidOperationException wrongListener = Assert.Throws<InvalidOperationException>(() => Messenger.AddListener("CoreTypesTest", () => { }));
		Assert.Contains("CoreTypesTest", wrongListener.Message);

		Messenger.RemoveListener("CoreTypesTest", listener);
		got = null;
		Messenger.Broadcast("CoreTypesTest", "item2");
		// A message that has no listeners is dropped without error.
		Messenger.Broadcast("CoreTypesTestNobodyHears", 1, 2f, "three");
		Assert.Null(got);
	}
}
