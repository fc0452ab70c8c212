/*
 * Holds a request time and a random-number string that starts empty.
 */
using System;

internal sealed class RandomNumberRequest
{
    public DateTime RequestTime { get; set; }

    public string RandomNumber { get; set; } = string.Empty;
}
