/*
 * Holds the current weather and notifies subscribers of each change. Subscribing raises the event
 * at once, so the new listener and every existing one receive the current weather.
 */
using System;

internal sealed class WeatherController
{
    WeatherType _currentWeather;

    event Action<WeatherType> OnWeatherChanged = (WeatherType weather) => { };

    public void SetWeather(WeatherType weather)
    {
        _currentWeather = weather;
        OnWeatherChanged(_currentWeather);
    }

    public void SubscribeWeather(Action<WeatherType> listener)
    {
        OnWeatherChanged += listener;
        OnWeatherChanged(_currentWeather);
    }

    public void UnsubscribeWeather(Action<WeatherType> listener)
    {
        OnWeatherChanged -= listener;
    }
}
