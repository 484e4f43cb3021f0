/*
 * Holds one recorded ghost sample: position, rotation as quaternion parts, and time since start,
 * stored as plain float fields. The Position, Rotation and TimeAbsSinceStart setters round values
 * before storing them, while the getters rebuild Unity values from the raw fields. Members marked
 * JsonIgnore are left out of JsonFx serialization. InitializeFromJsonHashtable fills the stored
 * fields from a parsed JSON table by key name.
 */
using System;
using System.Collections;
using UnityEngine;

public class GhostSample
{
	[JsonFx.Json.JsonIgnore]
	public Vector3 velocity = new Vector3(0,0,0);
	[JsonFx.Json.JsonIgnore]
	public Vector3 angularVelocity = new Vector3(0,0,0);
	[JsonFx.Json.JsonIgnore]
	public float interval = 0;
	[JsonFx.Json.JsonIgnore]
	public LemmingBaseBehavior.State state;

	public float pX = 0;
	
	public float pY = 0;
	
	public float pZ = 0;
	
	public float rX = 0;
	
	public float rY = 0;
	
	public float rZ = 0;
	
	public float rW = 0;
	
	public float tAbs = 0;

	/// <summary>
	/// Example: setting Position to (1.234, 0, 0) stores pX as 1.23.
	/// </summary>
	public const int precisionPos = 2; // decimal places to store
	public const int precisionRot = 2; // decimal places to store
	/// <summary>
	/// Five decimals keep sample times to 0.00001 s.
	/// </summary>
	public const int precisionTime = 5; // decimal places to store

	public GhostSample() {
	}

	[JsonFx.Json.JsonIgnore]
	public Vector3 Position {
		set {
			pX = (float) System.Math.Round(value.x, precisionPos);
			pY = (float) System.Math.Round(value.y, precisionPos);
			pZ = (float) System.Math.Round(value.z, precisionPos);
		}
		// Fields written directly skip rounding, so the getter returns whatever was stored.
		get {
			return new Vector3(pX, pY, pZ);
		}
		
	}

	[JsonFx.Json.JsonIgnore]
	public Quaternion Rotation {
		// Each component is rounded separately, so the stored quaternion may be slightly off unit
		// length.
		set {
			rX = (float) System.Math.Round(value.x, precisionRot);
			rY = (float) System.Math.Round(value.y, precisionRot);
			rZ = (float) System.Math.Round(value.z, precisionRot);
			rW = (float) System.Math.Round(value.w, precisionRot);
		}
		get {
			return new Quaternion(rX, rY, rZ, rW);
		}
		
	}

	[JsonFx.Json.JsonIgnore]
	public float TimeAbsSinceStart {
		set {
			tAbs = (float) System.Math.Round(value, precisionTime);
		}
		get {
			return tAbs;
		}
	}

	// super slow and could probably use reflection, but okay for now
	public void InitializeFromJsonHashtable(Hashtable jsonHashtable) {
		// Keys match the stored field names exactly; velocity, interval and state are not set
		// here.
		pX = JSONTools.GetFloat(jsonHashtable, "pX");
		pY = JSONTools.GetFloat(jsonHashtable, "pY");
		pZ = JSONTools.GetFloat(jsonHashtable, "pZ");
		rX = JSONTools.GetFloat(jsonHashtable, "rX");
		rY = JSONTools.GetFloat(jsonHashtable, "rY");
		rZ = JSONTools.GetFloat(jsonHashtable, "rZ");
		rW = JSONTools.GetFloat(jsonHashtable, "rW");
		tAbs = JSONTools.GetFloat(jsonHashtable, "tAbs");
	}
}
