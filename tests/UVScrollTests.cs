/*
 * Checks that the three scroll components set the texture offset to time times 0.25 per second:
 * the first on both U and V, the others on U only or V only.
 */
using UnityEngine;
using Xunit;

public class UVScrollTests : SceneTest {
	[Fact]
	public void OffsetIsTimeTimesSpeedOnBothUAndV() {
		Time.time = 4.0f;
		Material[] mats = { new Material(), new Material(), new Material() };
		System.Type[] scrolls = { typeof(jaUVscroll), typeof(jaUVscroll_01), typeof(jaUVscroll_02) };
		for (int i = 0; i < 3; i++) Host.Add("Scroll" + i, typeof(Renderer), scrolls[i]).GetComponent<Renderer>().material = mats[i];
		Start();
		Assert.Equal(new[] { (1.0f, 1.0f), (1.0f, 0.0f), (0.0f, 1.0f) }, System.Array.ConvertAll(mats, m => (m.mainTextureOffset.x, m.mainTextureOffset.y)));
		Host.Frame(4.0f);
		Assert.Equal(new[] { (2.0f, 2.0f), (2.0f, 0.0f), (0.0f, 2.0f) }, System.Array.ConvertAll(mats, m => (m.mainTextureOffset.x, m.mainTextureOffset.y)));
	}
}
