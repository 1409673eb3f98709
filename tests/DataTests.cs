/*
 * Checks Data's defaults when parsing raw JSON, and DataWrapper's lookups on the scene's loaded
 * data.
 */
using Xunit;

public class DataTests
{
	[Fact]
	public void SectionsAndFieldsTakeTheirDefaults()
	{
		Data data = new Data(new JSONObject("{\"items\": [{\"id\": \"q\", \"weight\": 2.9}, {}], \"chapters\": []}"));
		Assert.Null(data.experts);
		Assert.Null(data.idles);
		Assert.Empty(data.chapters);
		// A weight of 2.9 reads back as 2 and a missing one as 1; an empty object gives empty
		// strings, a disabled item and null lists.
		Assert.Equal(2, data.items[0].weight);
		Item empty = data.items[1];
		Assert.Equal(string.Empty, empty.id);
		Assert.Equal(string.Empty, empty.type);
		Assert.Equal(1, empty.weight);
		Assert.False(empty.enabled);
		Assert.Null(empty.experts);
		Assert.Null(empty.brolls);
	}

	[Fact]
	public void UnknownIdsGiveNull()
	{
		// Loads the scene's data; unknown ids give null, and 1-1 has cut-aways at 0.5 and 1.5.
		Fresh.Start();
		Assert.Null(DataWrapper.GetItem("9-9"));
		Assert.Null(DataWrapper.CreateChapter("topic-9"));
		Assert.Equal(new[] { 0.5f, 1.5f }, DataWrapper.GetItem("1-1").brolls);
	}
}
