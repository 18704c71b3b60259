/*
 * Copies a circuit LineRenderer's points and appearance from the authority to other clients. At
 * NetStart the authority reads the points, width, colour and alignment and splits the points into
 * chunks of up to 100. Each NetUpdate sends every chunk, with the chunk count and appearance
 * values, through a Command that the server relays as a ClientRpc. Receivers store chunks by
 * position, rebuild the line when the last-position chunk arrives, and ignore further RPCs once
 * size, points and appearance have all been applied.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TellaDor.Graphics;

public partial class CircuitLinePointsSync : NetAuthorityBehaviour
{
	/// <summary>
	/// A run of the line's points and its place among the chunks.
	/// </summary>
	public class LineChunk
	{
		/// <summary>
		/// Index of this chunk in _lineChunks; receivers drop chunks whose index falls outside the
		/// allocated array.
		/// </summary>
		public int chunkPosition;
		public Vector3[] points;

		public LineChunk()
		{
		}

		public LineChunk(int chunkPosition, Vector3[] points)
		{
			this.chunkPosition = chunkPosition;
			this.points = points;
		}
	}

	private LineChunk[] _lineChunks;
	private Vector3[] _pathPoints;

	[SerializeField] private CircuitLineRendererDescriptor _circuitLineDescriptor;

	private LineRenderer _lineRenderer;
	private float _lineWidth;
	private float[] _lineRGBA;
	private int _pointCount;
	private int _lineChunkSize;
	private LineAlignment _lineAlignment;
	private bool _allUpdated = false;
	private bool _pointsUpdated = false;
	private bool _paramsUpdated = false;
	private bool _lineSizeSet = false;

	public CircuitLinePointsSync()
	{
		// Starts empty so NetUpdate has no chunks to send before NetStart builds them.
		_lineChunks = new LineChunk[0];
	}

	#region Config
	protected override bool ShouldAddBehaviour()
	{
		return ObjectUtil.IsNotNull(GetComponent<CircuitLineRendererDescriptor>());
	}

	protected override void AddBehaviourToGameObject()
	{
		_circuitLineDescriptor = GetComponent<CircuitLineRendererDescriptor>();
	}

	private void updateCurrentStatus()
	{
		_pointCount = _circuitLineDescriptor.circuitLineRenderer.positionCount;
		_pathPoints = new Vector3[_pointCount];
		_lineRenderer.GetPositions(_pathPoints);
		_lineWidth = _lineRenderer.startWidth;
		_lineRGBA = new float[4] {_lineRenderer.material.color.r, _lineRenderer.material.color.g, _lineRenderer.material.color.b, _lineRenderer.material.color.a };
		// The chunk count is one more than the whole hundreds in the point count: 250 points give
		// 2 + 1 = 3 chunks, and 99 points give 1.
		int lineChunkSizeExtra = (int)Math.Truncate((double)_pathPoints.Length / 100);
		_lineChunkSize = lineChunkSizeExtra+1;
		_lineAlignment = _circuitLineDescriptor.circuitLineRenderer.alignment;
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 1;
	}
	#endregion

	#region Network

	protected override void NetStart()
	{
		_lineRenderer = _circuitLineDescriptor.circuitLineRenderer;
		if (hasAuthority)
		{
			updateCurrentStatus();
			setLineChunks();
		}
	}

	private void setLineChunks()
	{
		int size = _lineChunkSize - 1;
		// The last chunk takes what the full chunks leave: 250 points give two chunks of 100 and a
		// last one of 50, while exactly 200 points give a last chunk of 0 points.
		int lastSize = _pointCount - (size * 100);
		_lineChunks = new LineChunk[_lineChunkSize];
		for( int i = 0; i < size; i++)
		{
			Vector3[] chunkPoints = new Vector3[100];
			for( int c = 0; c < 100; c++)
			{
				chunkPoints[c] = _pathPoints[(i * 100) + c];
			}
			_lineChunks[i] = new LineChunk(i, chunkPoints);
		}
		Vector3[] lastChunkPoints = new Vector3[lastSize];
		for (int l = 0; l < lastSize; l++)
		{
			lastChunkPoints[l] = _pathPoints[(size * 100) + l];
		}
		_lineChunks[size] = new LineChunk(size, lastChunkPoints);
		for (int i = 0; i < _lineChunks.Length; i++)
		{
			setLineChunk(_lineChunks[i]);
		}
	}

	private void setLineChunk(LineChunk chunk)
	{
		_lineChunks[chunk.chunkPosition] = chunk;
		// Only the chunk at the last position triggers the rebuild, and the rebuild reads every
		// slot, so on receivers the earlier slots must already be filled; NetUpdate sends chunks
		// in index order.
		if (chunk.chunkPosition == _lineChunks.Length - 1)
		{
			setLineFromChunks();
			_pointsUpdated = true;
		}
	}

	private void setLineFromChunks()
	{
		List<Vector3> pointsList = new List<Vector3>();
		for (int i = 0; i < _lineChunks.Length; i++)
		{
			List<Vector3> chunkPointsList = _lineChunks[i].points.ToList();
			pointsList.AddRange(chunkPointsList);
		}
		_pathPoints = pointsList.ToArray();
		_lineRenderer.positionCount = _pathPoints.Length;
		_lineRenderer.SetPositions(_pathPoints);
	}

	protected override void NetUpdate()
	{
		for(int i = 0; i < _lineChunks.Length; i++)
		{
			CmdSendAllLineParams(_lineChunkSize, _lineChunks[i], _lineWidth, _lineRGBA, _lineAlignment);
		}

	}

	[Command(channel = 5)]
	private void CmdSendAllLineParams(int size, LineChunk chunk, float widthValue, float[] rgba, LineAlignment alignment)
	{
		RpcReceiveAllLineParams(size, chunk, widthValue, rgba, alignment);
	}

	[ClientRpc(channel = 5)]
	private void RpcReceiveAllLineParams(int size, LineChunk chunk, float widthValue, float[] rgba, LineAlignment alignment)
	{
		// Once _allUpdated is set, every later RPC is ignored, so the values are applied once per
		// receiver.
		if (hasAuthority || _allUpdated)
			return;
		ReceiveLineChunkSize(size);
		ReceiveLineChunk(chunk);
		ReceiveParams(widthValue, rgba, alignment);
		// Each part latches its own flag, so a part that has arrived isn't overwritten by a later
		// RPC while the others are still pending.
		_allUpdated = _lineSizeSet && _pointsUpdated && _paramsUpdated;
	}

	private void ReceiveLineChunkSize(int size)
	{
		if (hasAuthority || _lineSizeSet)
			return;
		// A non-positive size leaves the flag unset so a later RPC can supply it.
		if (size <= 0)
			return;
		_lineChunkSize = size;
		_lineChunks = new LineChunk[_lineChunkSize];
		_lineSizeSet = true;
	}

	private void ReceiveLineChunk(LineChunk chunk)
	{
		if (hasAuthority || _pointsUpdated)
			return;
		if (!_lineSizeSet || chunk.points == null || chunk.chunkPosition < 0 || chunk.chunkPosition >= _lineChunks.Length)
			return;
		setLineChunk(chunk);
	}

	private void ReceiveParams(float widthValue, float[] rgba, LineAlignment alignment)
	{
		if (hasAuthority || _paramsUpdated)
			return;
		if (rgba == null || rgba.Length < 4)
			return;
		SetParams(widthValue, rgba, alignment);
		_paramsUpdated = true;
	}

	private void SetParams(float widthValue, float[] rgba, LineAlignment alignment)
	{
		if (ObjectUtil.IsNull(_lineRenderer))
			return;
		_lineRenderer.startWidth = widthValue;
		_lineRenderer.endWidth = widthValue;
		_lineRenderer.material.color = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
		_lineRenderer.alignment = alignment;
	}

	#endregion
	
}
