#!/bin/bash
# Checks the site's jobs over HTTP against the site that ./start.sh serves.
U=http://127.0.0.1:8080
pass=0 fail=0
check() { if grep -q -- "$2" <<<"$3"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
check "home page lists this week's events" "Art Walk" "$(curl -s $U/)"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
