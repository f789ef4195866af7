/*
 * Models for lists of background tasks and the tasks themselves. Two wrapper classes each hold a
 * sequence of tasks, but only the custom one defines equality. It compares two lists by their JSON
 * form, so order and every field count, nested context and arguments included. Context is
 * immutable and is built by the JSON serializer through its constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
namespace Ralvolio.Common.Models;

public class BaseBackgroundTasks
{
    public IEnumerable<BackgroundTask>? Tasks { get; set; }
}

public class CustomBackgroundTasks : IEquatable<CustomBackgroundTasks>
{
    public IEnumerable<BackgroundTask>? Tasks { get; set; }

    public bool Equals(CustomBackgroundTasks? other)
    {
        // Null on either side or a length mismatch means unequal, so two instances whose Tasks are
        // both null are not equal, even to themselves.
        if (Tasks == null || other == null || other.Tasks == null || Tasks.Count() != other.Tasks.Count())
        {
            return false;
        }

        // Serialising both lists to JSON trees compares the tasks by value, element by element in
        // sequence order.
        var jsonA = JsonSerializer.SerializeToNode(this.Tasks);
        var jsonB = JsonSerializer.SerializeToNode(other.Tasks);
        return JsonNode.DeepEquals(jsonB, jsonA);
    }
}

public class BackgroundTask
{
    public string Id { get; set; } = null!;
    public string File { get; set; } = null!;
    public int Priority { get; set; }
    public string? Cron { get; set; }
    public bool IsActive { get; set; }
    public bool AllowSimultaneousExecutionOfIdenticalJobs { get; set; }
    public Context? Context { get; set; }

    public Dictionary<string, object>? Arguments { get; set; }
}

public class Context
{
    public bool? IsAdmin { get; }
    public string? Locale { get; }
    public string UserName { get; }

    /// <summary>
    /// Lets the serializer fill these get-only properties by matching JSON names to constructor
    /// parameters.
    /// </summary>
    [JsonConstructor]
    public Context(bool? isAdmin, string? locale, string userName)
    {
        IsAdmin = isAdmin;
        Locale = locale;
        UserName = userName;
    }

}
