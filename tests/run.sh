#!/bin/bash
# Builds the program and runs each of its jobs under Mono, as a user does.
cd "$(dirname "$0")/.." || exit 1
dotnet build src/genlogforgourcefromcodeswarm -nologo -v q || exit 1
exe=$PWD/src/genlogforgourcefromcodeswarm/bin/Debug/net48/genlogforgourcefromcodeswarm.exe
tmp=$(mktemp -d)
passed=0 failed=0
check() {
    if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); printf 'FAIL %s:\n%s\nwanted:\n%s\n' "$1" "$2" "$3"; fi
}

mkdir "$tmp/in"
cat > "$tmp/in/log.xml" <<'XML'
<?xml version="1.0"?>
<file_events>
<event date="1300000003000" author="carol" action="M" filename="/src/c.cs"/>
<event date="1300000001999" author="alice" action="A" filename="/src/a.cs"/>
<event date="1300000002000" author="bob" action="D" filename="/src/b.cs"/>
</file_events>
XML
mono "$exe" "$tmp/in/log.xml" </dev/null >/dev/null
check convert "$(cat "$tmp/in/gource.log")" "1300000001|alice|A|/src/a.cs|
1300000002|bob|D|/src/b.cs|
1300000003|carol|M|/src/c.cs|"

check usage "$(mono "$exe" </dev/null)" "use: genlogforgourcefromcodeswarm.exe codeswarmlog.xml"

mono "$exe" "$tmp/missing.xml" </dev/null
check "missing input" "$? $(ls "$tmp")" "0 in"

rm -rf "$tmp"
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
