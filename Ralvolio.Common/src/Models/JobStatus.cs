/*
 * Immutable snapshot of one job that round-trips through JSON via its constructor.
 */
using System;
using System.Text.Json.Serialization;

namespace Ralvolio.Common.Models;

public readonly struct JobStatus
{
    public string JobId { get; }

    public DateTime CreatedAt { get; }

    public string? Arguments { get; }

    /// <summary>
    /// Written as the member name, for example "eFailed", not as a number.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public State State { get; }

    [JsonConstructor]
    public JobStatus(string jobId, DateTime createdAt, string? arguments, State state)
    {
        JobId = jobId;
        CreatedAt = createdAt;
        Arguments = arguments;
        State = state;
    }
}

public enum State
{
    eEnqueued,
    eProcessing,
    eSucceeded,
    eFailed,
    eUnknown
}
