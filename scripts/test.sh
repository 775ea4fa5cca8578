#!/usr/bin/env bash
# Builds everything, starts what the tests need, runs the tests and stops what it started.
set -e
cd "$(dirname "$0")/.."
dotnet build VideoClub.slnx
trap scripts/stop.sh EXIT
scripts/start.sh
dotnet test tests/VideoClub.Tests --no-build
