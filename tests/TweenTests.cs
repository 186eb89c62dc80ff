// The tween library: a tween moves a real object of the engine stand-in along its params.
using System.Collections.Generic;
using System.Linq;
using galnovex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TweenTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test has its own tween and object.
	/// </summary>
	private readonly GameObject _obj;
	private readonly Tween _tween = new Tween();

	public TweenTests()
	{
		Player.Reset();
		_obj = new GameObject("Moved");
	}

	// Runs the tween in small steps and gives every position it passes.
	private List<Vector2> Path(float time)
	{
		// The first entry is the position before any update; the steps run about 0.05 seconds past
		// the given time so the tween reaches its end.
		var path = new List<Vector2> { _obj.transform.position };
		for (float t = 0; t < time + 0.05f; t += 0.01f)
		{
			_tween.update(0.01f);
			path.Add(_obj.transform.position);
		}
		return path;
	}

	private static void PassesThrough(List<Vector2> path, params Vector2[] points)
	{
		foreach (Vector2 p in points)
		{
			// Every point must lie within 0.06 of some sampled position.
			Assert.True(path.Min(q => (q - p).magnitude) < 0.06f, "path misses " + p);
		}
	}

	[Fact]
	public void TweenMovesToTheEndValueWithItsEasingAndClearStopsIt()
	{
		_tween.addObjectTween(_obj, new List<TweenParam>
		{
			new TweenParam { type = TweenType.X, endTime = 2, endValue = 10, offsetType = OffsetType.GLOBAL, easing = Easing.Sine.easeIn },
			new TweenParam { type = TweenType.SCALE, endTime = 2, endValue = 3, offsetType = OffsetType.GLOBAL }
		});
		_tween.update(1);
		// Sine easeIn at half of 2 seconds gives 10 - 10 * cos(π/4) ≈ 10 - 7.071 = 2.929, while
		// the scale without easing is halfway from 1 to 3, which is 2.
		Assert.Equal(10 - 10 * Mathf.Cos(Mathf.PI / 4), _obj.transform.position.x, 3);
		Assert.Equal(2, _obj.transform.localScale.x, 3);
		// 2.1 seconds in all is past endTime, so both params sit at their end values.
		_tween.update(1.1f);
		Assert.Equal(10, _obj.transform.position.x, 3);
		Assert.Equal(3, _obj.transform.localScale.y, 3);

		_tween.addObjectTween(_obj, new List<TweenParam> { new TweenParam { type = TweenType.Y, endTime = 1, endValue = 5, offsetType = OffsetType.GLOBAL } });
		_tween.update(0.5f);
		// After half a second y is 2.5 of 5, and clear stops any further update from moving it.
		_tween.clear();
		_tween.update(1);
		Assert.Equal(2.5f, _obj.transform.position.y, 3);
	}

	[Fact]
	public void ParamsOfOneTypeRunInTurnAndAStartedTweenLeavesTheOthersInPlace()
	{
		// A play-once param, then another of the same type: the second still runs after the first.
		_tween.addObjectTween(_obj, new List<TweenParam>
		{
			new TweenParam { type = TweenType.X, endTime = 1, initValue = 0, endValue = 1, offsetType = OffsetType.GLOBAL, playOnce = true },
			new TweenParam { type = TweenType.X, initTime = 1, endTime = 2, initValue = 1, endValue = 5, offsetType = OffsetType.GLOBAL }
		});
		_tween.update(1.5f);
		// At 1.5 seconds the first param is done and the second is halfway: 1 + (5 - 1) * 0.5 = 3.
		Assert.Equal(3, _obj.transform.position.x, 3);

		// A tween started halfway through moves only its own object.
		var other = new GameObject("Other", typeof(SpriteRenderer));
		_tween.addObjectTween(other, new List<TweenParam>
		{
			new TweenParam { type = TweenType.Y, endTime = 2, initValue = 0, endValue = 4, offsetType = OffsetType.GLOBAL },
			new TweenParam { type = TweenType.RMATPARAM, endTime = 2, initValue = 0, endValue = 0.5f, data = "_Color", offsetType = OffsetType.GLOBAL }
		}, false, 0.5f);
		Assert.Equal(3, _obj.transform.position.x, 3);
		// Right after being added, both params of the new tween are at their midpoint: y is 2 of 4
		// and red is 0.25 of 0.5, while _obj keeps x 3.
		Assert.Equal(2, other.transform.position.y, 3);
		// The red channel of a material colour moves its red, not its alpha.
		Color color = other.GetComponent<Renderer>().materials[0].GetColor("_Color");
		Assert.Equal(0.25f, color.r, 3);
		Assert.Equal(1, color.a, 3);
	}

	[Fact]
	public void LinesPassThroughTheirPointsAndCloseToTheStart()
	{
		var points = new List<Vector2> { new Vector2(0, 0), new Vector2(3, 0), new Vector2(3, 4) };
		_tween.addObjectTween(_obj, TweenHelper.createLines(2, points, true, false));
		Assert.Equal(points, _tween.getPoints(_obj));
		List<Vector2> open = Path(2);
		PassesThrough(open, points.ToArray());
		// The open line ends at its last point, and the closed line returns to the first point.
		Assert.Equal(points[2], open.Last());

		_tween.addObjectTween(_obj, TweenHelper.createLines(2, points, true, true));
		List<Vector2> closed = Path(2);
		PassesThrough(closed, points.ToArray());
		Assert.Equal(points[0], closed.Last());
	}

	[Fact]
	public void CirclePassesThroughItsFourSides()
	{
		_tween.addObjectTween(_obj, TweenHelper.createCircle(4, 1, 1, 2, 1, true));
		// The points are (1, 1) plus or minus 2 in x and plus or minus 1 in y.
		PassesThrough(Path(4), new Vector2(-1, 1), new Vector2(1, 2), new Vector2(3, 1), new Vector2(1, 0));
	}

	[Fact]
	public void EasingLinesGoToTheSecondPointAndTheSecondComesBack()
	{
		Vector2[] ends = { new Vector2(0, 0), new Vector2(4, 2) };
		_tween.addObjectTween(_obj, TweenHelper.createEasingLine(2, ends, true));
		List<Vector2> there = Path(2);
		PassesThrough(there, ends[0], new Vector2(2, 1), ends[1]);
		// The first easing line runs from (0, 0) through the midpoint (2, 1) and ends at (4, 2).
		Assert.Equal(ends[1], there.Last());

		_tween.addObjectTween(_obj, TweenHelper.createEasingLine2(2, new float[] { 0, 0, 4, 2 }, true));
		List<Vector2> back = Path(2);
		PassesThrough(back, ends[1]);
		// The second, given the same ends as a flat array, ends at (0, 0).
		Assert.Equal(ends[0], back.Last());
	}

	[Fact]
	public void SplinePassesThroughItsPoints()
	{
		var points = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 1), new Vector2(4, 0), new Vector2(2, -2) };
		_tween.addObjectTween(_obj, TweenHelper.createSpline(3, points));
		// All four control points lie on the sampled path, within 0.06.
		PassesThrough(Path(3), points.ToArray());
	}
}
