// WMI stand-in: the WQL that the product sends, run on the repository:
//   SELECT * | property, … FROM class [WHERE condition AND …]
//   condition: property = | <> | LIKE 'text', property IS NOT NULL
// Strings take \ as escape; LIKE takes % (any text) and _ (one character); strings compare
// without regard to case, as in WMI.
using System.Globalization;
using System.Management;
using System.Text.RegularExpressions;

namespace IXVEVO.WmiStandIn;

/// <summary>
/// Splits the text into quoted literals, symbols and words, then parses them into a class name, a
/// property list (empty for *) and AND-joined conditions. Run keeps the repository's instances of
/// that class that meet every condition, and projects them onto the listed properties when there
/// are any.
/// </summary>
internal sealed class WqlQuery
{
    private static readonly Regex Tokens = new(
        @"\s*(?:('(?:\\.|[^'\\])*')|(<>|=|,|\*)|([^\s,=<>'*]+))\s*",
        RegexOptions.Compiled);

    private readonly List<string> _properties = new();
    private readonly List<(string Property, string Operator, string Literal)> _conditions = new();
    private string _className;

    internal static WqlQuery Parse(string text)
    {
        var tokens = new List<(string Text, bool IsLiteral)>();
        var position = 0;
        while (position < text.Length)
        {
            var match = Tokens.Match(text, position);
            if (!match.Success || match.Index != position || match.Length == 0)
                throw Invalid(text);
            tokens.Add(match.Groups[1].Success ? (match.Groups[1].Value, true) : (match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value, false));
            position += match.Length;
        }

        var query = new WqlQuery();
        var index = 0;
        string Next() => index < tokens.Count ? tokens[index++].Text : throw Invalid(text);
        bool NextIs(string keyword)
        {
            if (index >= tokens.Count || tokens[index].IsLiteral
                || !string.Equals(tokens[index].Text, keyword, StringComparison.OrdinalIgnoreCase))
                return false;
            index++;
            return true;
        }

        if (!NextIs("SELECT"))
            throw Invalid(text);
        do
        {
            var property = Next();
            if (property != "*")
                query._properties.Add(property);
        } while (NextIs(","));
        if (!NextIs("FROM"))
            throw Invalid(text);
        query._className = Next();
        if (NextIs("WHERE"))
        {
            do
            {
                var property = Next();
                if (NextIs("IS"))
                {
                    if (!NextIs("NOT") || !NextIs("NULL"))
                        throw Invalid(text);
                    query._conditions.Add((property, "IS NOT NULL", null));
                    continue;
                }
                var comparison = Next().ToUpperInvariant();
                if (comparison is not ("=" or "<>" or "LIKE") || index >= tokens.Count || !tokens[index].IsLiteral)
                    throw Invalid(text);
                query._conditions.Add((property, comparison, Regex.Replace(tokens[index++].Text[1..^1], @"\\(.)", "$1", RegexOptions.Singleline)));
            } while (NextIs("AND"));
        }
        if (index != tokens.Count)
            throw Invalid(text);
        return query;
    }

    internal IEnumerable<ManagementBaseObject> Run(WmiRepository repository, string namespacePath)
    {
        foreach (var instance in repository.GetInstances(namespacePath, _className))
        {
            if (!_conditions.All(condition => Holds(instance.GetPropertyValue(condition.Property), condition.Operator, condition.Literal)))
                continue;
            yield return _properties.Count == 0
                ? instance
                : new ManagementObject(namespacePath, _className, instance.Index,
                    _properties.ToDictionary(name => name, name => instance.GetPropertyValue(name)));
        }
    }

    private static bool Holds(object value, string comparison, string literal)
    {
        if (value == null)
            return false;
        if (comparison == "IS NOT NULL")
            return true;
        var text = Convert.ToString(value, CultureInfo.InvariantCulture)!;
        if (comparison == "LIKE")
        {
            // Only % and _ act as wildcards here, and brackets match as literal characters, unlike
            // WMI's LIKE, where [ ] gives a character range.
            var pattern = "^" + Regex.Escape(literal).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(text, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
        var equal = string.Equals(text, literal, StringComparison.OrdinalIgnoreCase);
        return comparison == "=" ? equal : !equal;
    }

    private static ManagementException Invalid(string text) => new(ManagementStatus.InvalidQuery, $"Invalid query: {text}");
}
