// WMI stand-in: the WQL that the product sends, run on the repository:
//   SELECT * | property, … FROM class [WHERE condition AND …]
//   condition: property = | <> | != | LIKE literal, property IS [NOT] NULL
// String literals take \ as escape; LIKE takes % (any text) and _ (one character); strings compare
// without regard to case, as in WMI.
using System.Globalization;
using System.Management;
using System.Text.RegularExpressions;

namespace IXVEVO.WmiStandIn;

internal sealed class WqlQuery
{
    private static readonly Regex Tokens = new(
        @"\s*(?:('(?:\\.|[^'\\])*'|""(?:\\.|[^""\\])*"")|(<>|!=|=|,|\*)|([^\s,=<>!'""*]+))\s*",
        RegexOptions.Compiled);

    private readonly List<string> _properties = new();
    private readonly List<(string Property, string Operator, object Literal)> _conditions = new();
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
                    var isNot = NextIs("NOT");
                    if (!NextIs("NULL"))
                        throw Invalid(text);
                    query._conditions.Add((property, isNot ? "IS NOT NULL" : "IS NULL", null));
                    continue;
                }
                var comparison = Next().ToUpperInvariant();
                if (comparison is not ("=" or "<>" or "!=" or "LIKE") || index >= tokens.Count)
                    throw Invalid(text);
                query._conditions.Add((property, comparison, ToLiteral(tokens[index++])));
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

    private static bool Holds(object value, string comparison, object literal)
    {
        if (comparison == "IS NULL" || comparison == "IS NOT NULL")
            return (value == null) == (comparison == "IS NULL");
        if (value == null || literal == null)
            return false;
        if (comparison == "LIKE")
        {
            var pattern = "^" + Regex.Escape(literal.ToString()!).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(Convert.ToString(value, CultureInfo.InvariantCulture)!, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
        var equal = literal switch
        {
            string text => string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), text, StringComparison.OrdinalIgnoreCase),
            bool flag => Convert.ToBoolean(value, CultureInfo.InvariantCulture) == flag,
            _ => Convert.ToDecimal(value, CultureInfo.InvariantCulture) == (decimal)literal
        };
        return comparison == "=" ? equal : !equal;
    }

    private static object ToLiteral((string Text, bool IsLiteral) token)
    {
        if (token.IsLiteral)
            return Regex.Replace(token.Text[1..^1], @"\\(.)", "$1", RegexOptions.Singleline);
        if (bool.TryParse(token.Text, out var flag))
            return flag;
        if (string.Equals(token.Text, "NULL", StringComparison.OrdinalIgnoreCase))
            return null;
        return decimal.TryParse(token.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number)
            ? number
            : throw new ManagementException(ManagementStatus.InvalidQuery, $"Invalid query: {token.Text}");
    }

    private static ManagementException Invalid(string text) => new(ManagementStatus.InvalidQuery, $"Invalid query: {text}");
}
