/*
 * Holds the sound-effect volume, music volume and two on/off flags, loading them from Unity
 * PlayerPrefs once dependencies are injected and writing them back only when Save is called.
 * SetSettings replaces all four values and then notifies the registered listeners. Listener add
 * and remove use a lock-free swap of the delegate field.
 */
using System;
using Svelto.IoC;

internal sealed class AudioSettings : IInitialize
{
	/// <summary>
	/// Starts as an empty delegate so SetSettings can invoke it with no null check, even when no
	/// listener has been added.
	/// </summary>
	private Action<float, float, bool> _changed = delegate
	{
	};

	private float _sfxVolume;

	private float _musicVolume;

	private bool _soundEnabled;

	private bool _displayEnabled;

	public void AddChangedListener(Action<float, float, bool> listener)
	{
		Action<float, float, bool> action = _changed;
		Action<float, float, bool> value;
		// If another thread replaced _changed between the read and the swap, CompareExchange
		// returns that newer value and the loop retries, so no concurrent add or remove is lost.
		do
		{
			value = action;
			action = System.Threading.Interlocked.CompareExchange(ref _changed, (Action<float, float, bool>)Delegate.Combine(value, listener), action);
		}
		while (action != value);
	}

	public void RemoveChangedListener(Action<float, float, bool> listener)
	{
		Action<float, float, bool> action = _changed;
		Action<float, float, bool> value;
		do
		{
			value = action;
			action = System.Threading.Interlocked.CompareExchange(ref _changed, (Action<float, float, bool>)Delegate.Remove(value, listener), action);
		}
		while (action != value);
	}

	void IInitialize.OnDependenciesInjected()
	{
		_sfxVolume = UnityEngine.PlayerPrefs.GetFloat(StringLookup.Lookup(1458728325), 0.5f);
		_musicVolume = UnityEngine.PlayerPrefs.GetFloat(StringLookup.Lookup(1458728427), 0.5f);
		// If the key has never been saved, the flag keeps its field default of false; only a
		// stored 1 turns it on.
		if (UnityEngine.PlayerPrefs.HasKey(StringLookup.Lookup(1458728401)))
		{
			_soundEnabled = UnityEngine.PlayerPrefs.GetInt(StringLookup.Lookup(1458728401)) == 1;
		}
		if (UnityEngine.PlayerPrefs.HasKey(StringLookup.Lookup(1458728386)))
		{
			_displayEnabled = UnityEngine.PlayerPrefs.GetInt(StringLookup.Lookup(1458728386)) == 1;
		}
	}

	public float SfxVolume()
	{
		return _sfxVolume;
	}

	public float MusicVolume()
	{
		return _musicVolume;
	}

	public bool IsSoundEnabled()
	{
		return _soundEnabled;
	}

	public bool IsDisplayEnabled()
	{
		return _displayEnabled;
	}

	public void SetSettings(float sfxVolume, float musicVolume, bool soundEnabled, bool displayEnabled)
	{
		_sfxVolume = sfxVolume;
		_musicVolume = musicVolume;
		_soundEnabled = soundEnabled;
		_displayEnabled = displayEnabled;
		// Listeners get the sfx volume, music volume and sound flag only, so a change to the
		// display flag alone is not reported to them. Nothing is persisted until Save runs.
		_changed(_sfxVolume, _musicVolume, _soundEnabled);
	}

	public void Save()
	{
		UnityEngine.PlayerPrefs.SetFloat(StringLookup.Lookup(1458728325), _sfxVolume);
		UnityEngine.PlayerPrefs.SetFloat(StringLookup.Lookup(1458728427), _musicVolume);
		// Flags are stored as 1 or 0, which matches the == 1 test used when loading.
		UnityEngine.PlayerPrefs.SetInt(StringLookup.Lookup(1458728401), _soundEnabled ? 1 : 0);
		UnityEngine.PlayerPrefs.SetInt(StringLookup.Lookup(1458728386), _displayEnabled ? 1 : 0);
	}
}
