// Stand-in for the iTween tween plug-in: a plain replacement with only the calls that this project
// makes. Each tween is a component on its target that moves the position, the local scale or a
// shake linearly over the stand-in engine's frames; a new tween of the same kind replaces it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	private string kind;

	private Vector3 from;

	private Vector3 to;

	private float time;

	private float elapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween.Launch(target, "move", position, time);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween.Launch(target, "scale", (Vector3)args["scale"], (float)args["time"]);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween.Launch(target, "shake", amount, time);
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	private static void Launch(GameObject target, string kind, Vector3 to, float time)
	{
		iTween tween = target.components.OfType<iTween>().FirstOrDefault(t => t.kind == kind);
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
			tween.kind = kind;
			tween.enabled = false;
		}
		// A shake that is still running keeps the position it will put back.
		if (!(kind == "shake" && tween.enabled))
		{
			tween.from = (kind == "scale") ? target.transform.localScale : target.transform.position;
		}
		tween.to = to;
		tween.time = time;
		tween.elapsed = 0f;
		tween.enabled = true;
	}

	private void Update()
	{
		this.elapsed = Math.Min(this.elapsed + Time.deltaTime, this.time);
		float t = this.elapsed / this.time;
		if (this.kind == "scale")
		{
			base.transform.localScale = this.from + (this.to - this.from) * t;
		}
		else if (this.kind == "move")
		{
			base.transform.position = this.from + (this.to - this.from) * t;
		}
		else
		{
			Vector3 offset = new Vector3(UnityEngine.Random.Range(-this.to.x, this.to.x), UnityEngine.Random.Range(-this.to.y, this.to.y), UnityEngine.Random.Range(-this.to.z, this.to.z));
			base.transform.position = this.from + ((t < 1f) ? offset : Vector3.zero);
		}
		if (t >= 1f)
		{
			base.enabled = false;
		}
	}
}
