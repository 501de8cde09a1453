using UnityEngine;
using System.IO;
using QUAVITO.ActionReplay;

/// <summary>
/// Records its transform's world position and rotation into each key frame, and puts them back on
/// playback, so a replay moves the object along the path it was recorded on.
/// </summary>
public class BullsiActionReplayObject : MonoBehaviour, ActionReplayObject
{
	// unique per recorded object: sequences find each object's data by it
	public string identifier;

	public string Identifier()
	{
		return identifier;
	}

	// position (3 floats) and rotation (4 floats)
	public int DataSizeInActionReplayFrame()
	{
		return 7 * sizeof(float);
	}

	public void ReadActionReplayFrameData(BinaryReader reader)
	{
		transform.position = ReadPosition(reader);
		transform.rotation = ReadRotation(reader);
	}

	public void ReadActionReplayFrameData(BinaryReader reader1, BinaryReader reader2, float weight)
	{
		Vector3 position1 = ReadPosition(reader1);
		Quaternion rotation1 = ReadRotation(reader1);
		Vector3 position2 = ReadPosition(reader2);
		Quaternion rotation2 = ReadRotation(reader2);

		transform.position = Vector3.Lerp(position1, position2, weight);
		transform.rotation = Quaternion.Slerp(rotation1, rotation2, weight);
	}

	public void WriteActionReplayFrameData(BinaryWriter writer)
	{
		Vector3 position = transform.position;
		Quaternion rotation = transform.rotation;
		writer.Write(position.x);
		writer.Write(position.y);
		writer.Write(position.z);
		writer.Write(rotation.x);
		writer.Write(rotation.y);
		writer.Write(rotation.z);
		writer.Write(rotation.w);
	}

	// Every frame read sets the whole pose, so playback holds no other state to start, stop, pause
	// or resume.
	public void StartSequencePlayback() {}
	public void StopSequencePlayback() {}
	public void PauseSequencePlayback() {}
	public void ResumeSequencePlayback() {}

	static Vector3 ReadPosition(BinaryReader reader)
	{
		return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
	}

	static Quaternion ReadRotation(BinaryReader reader)
	{
		return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
	}
}
